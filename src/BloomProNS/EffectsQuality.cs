/*
 * Three quality levels, Low, Medium and High, numbered 0, 1 and 2.
 */
namespace BloomProNS
{
	public enum EffectsQuality
	{
		Low,
		Medium,
		High
	}
}
