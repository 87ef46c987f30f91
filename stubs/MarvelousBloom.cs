// Stand-in for the Kirnu bloom effect: it holds the threshold set, as the renderer would read it.
namespace Kirnu
{
	public class MarvelousBloom : UnityEngine.Component
	{
		public float threshold;
	}
}
