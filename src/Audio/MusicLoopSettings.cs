/*
 * Builds the song loop table once, on the first request, and returns that same array afterwards;
 * its order sets the cycle that QueueNextSongIfLoopTimeMaxed follows.
 */
namespace Miraren.Audio;

public static class MusicLoopSettings
{
	static MusicControllerCore.MusicLoopSetting[] settings;

	public static MusicControllerCore.MusicLoopSetting[] GetSettings()
	{
		if (settings == null)
		{
			settings = new MusicControllerCore.MusicLoopSetting[]
			{
				new MusicControllerCore.MusicLoopSetting
				{
					introName = "Music_01_Intro",
					songName = "Music_01",
					minLoopTime = 2,
					maxLoopTime = 4
				},
				new MusicControllerCore.MusicLoopSetting
				{
					songName = "Music_02",
					minLoopTime = 2,
					maxLoopTime = 3
				}
			};
		}

		return settings;
	}
}
