// Stand-in for Master Audio, a sound device: PlaySound records the sound's name for the host to show.
using System;
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
		public static List<string> played = new List<string> ();

		public static PlaySoundResult PlaySound (string name)
		{
			played.Add (name);
			return new PlaySoundResult ();
		}
	}

	public class PlaySoundResult
	{
	}

	public class SoundGroupAttribute : Attribute
	{
	}
}
