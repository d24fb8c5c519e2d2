/*
 * Drives music looping on the MasterAudio playlist controller. After subscribing to the
 * song-started and song-looped events, it counts plays per song in the MusicController's
 * loopTimes. Once a looping song reaches its configured minimum it may queue the next entry from
 * MusicLoopSettings, and at its maximum it always will, using the intro clip when one is set.
 * Non-looping clips, such as intros, play with a zero crossfade. Mute state for playlists and the
 * ambience bus is saved in PlayerPrefs.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Miraren.Audio;

public class MusicControllerCore : AudioControllerCore
{
	/// <summary>
	/// Loop limits for one song, counted in plays; introName is an optional clip queued in place of
	/// songName.
	/// </summary>
	public struct MusicLoopSetting
	{
		public string introName;
		public string songName;

		public int minLoopTime;
		public int maxLoopTime;
	}
	
	const string KEY_MUSIC_UNMUTE = "AudioMusicUnmute";
	const string BUS_AMBIENCE = "Ambience";

	const string PlaylistControllerName = "PlaylistCtrl_Music";
	const string MusicSongStarted = "PlaylistSongStarted_Music";
	const string MusicPlaylistLooped = "PlaylistSongLooped_Music";

    public override void OnInitialized(AudioController audioCtrl)
    {
	    base.OnInitialized(audioCtrl);

	    audioCtrl.AddCustomEventToSubscribe(MusicSongStarted);
	    audioCtrl.AddCustomEventToSubscribe(MusicPlaylistLooped);
	    
	    // Run this once after initializing so that the system can catch the OnMusicSongStarted
	    // as soon as it subscribes
	    OnMusicSongStarted(audioCtrl);
    }

    public override void ReceiveEvent(AudioController audioCtrl, string customEventName)
    {
	    base.ReceiveEvent(audioCtrl, customEventName);

	    if (customEventName == MusicSongStarted) 
		{
		    OnMusicSongStarted(audioCtrl);
		} 
	    else if (customEventName == MusicPlaylistLooped)
	    {
		    OnPlaylistSongLooped(audioCtrl);
	    }
	}

    public static bool GetIsUnmute(MusicController ctrl)
	{
		// Defaults to 1 when nothing has been saved, so music starts unmuted.
		return PlayerPrefs.GetInt(KEY_MUSIC_UNMUTE, 1) == 1;
	}
    
	/// <summary>
	/// Passing isSetPrefs as false applies the mute without saving it, so the saved value still
	/// wins on the next GetIsUnmute.
	/// </summary>
	public static void SetIsUnmute(MusicController ctrl, bool isUnmute, bool isSetPrefs)
	{
		if(isUnmute)
		{
			MasterAudio.UnmuteAllPlaylists();
			MasterAudio.UnmuteBus(BUS_AMBIENCE);
		}
		else
		{
			MasterAudio.MuteAllPlaylists();
			MasterAudio.MuteBus(BUS_AMBIENCE);
		}

        if(isSetPrefs)
            PlayerPrefs.SetInt(KEY_MUSIC_UNMUTE, isUnmute ? 1 : 0);
	}

    public static void OnSongEnded(AudioController audioCtrl, string songName)
    {
	    SkyDebug.Log("[MusicControllerCore].OnSongEnded: " + songName);
    }
    
    public static void OnSongLooped(AudioController audioCtrl, string songName)
    {
		SkyDebug.Log("[MusicControllerCore].OnSongLooped: " + songName);
    }

    void OnMusicSongStarted(AudioController audioCtrl)
    {
	    PlaylistController playlistController = PlaylistController.InstanceByName(PlaylistControllerName);
	    if (playlistController?.CurrentSong == null)
	    {
			return;
	    }
	    
	    SkyDebug.Log("[MusicControllerCore].OnMusicSongStarted: " + playlistController.CurrentSong.songName);
	    
	    MasterAudio.Playlist playlist = MasterAudio.GrabPlaylist(playlistController.PlaylistName);
	    // A non-looping clip cuts straight to the next clip; a looping song resets its count to 1
	    // for this first play and is checked against its limits at once.
	    if (!playlistController.CurrentSong.isLoop)
	    {
		    playlist.crossfadeMode = MasterAudio.Playlist.CrossfadeTimeMode.Override;
		    playlist.crossFadeTime = 0f;
	    }
	    else
	    {
		    playlist.crossfadeMode = MasterAudio.Playlist.CrossfadeTimeMode.UseMasterSetting;
		    MusicController mc = audioCtrl as MusicController;
		    mc.loopTimes[playlistController.CurrentSong.songName] = 1;
		    QueueNextSongIfLoopTimeMaxed(audioCtrl, playlistController.CurrentSong.songName);
	    }
    }

    void OnPlaylistSongLooped(AudioController audioCtrl)
    {
		PlaylistController playlistController = PlaylistController.InstanceByName(PlaylistControllerName);
		MusicController mc = audioCtrl as MusicController;
		string currentSongName = playlistController.CurrentSong.songName;
		// A song with no count yet starts at 1 and is then raised to 2 by the increment.
		if (!mc.loopTimes.ContainsKey(currentSongName))
		{
			mc.loopTimes.Add(currentSongName, 1);
		}
		mc.loopTimes[currentSongName]++;
		SkyDebug.Log($"[MusicControllerCore].OnPlaylistSongLooped: {playlistController.CurrentSong.songName} x {mc.loopTimes[currentSongName]}");
		
		QueueNextSongIfLoopTimeMaxed(audioCtrl, currentSongName);
    }

    int GetLoopSettingIndex(string songName)
	{
		var loopSettings = MusicLoopSettings.GetSettings();
		for (var i = 0; i < loopSettings.Length; i++)
		{
			if (loopSettings[i].songName == songName)
			{
				return i;
			}
		}

		return -1;
	}

	bool IsLoopTimeMaxed(AudioController audioCtrl, string songName)
	{
		MusicController musicController = audioCtrl as MusicController;
		bool switchSong = false;
		int settingIndex = GetLoopSettingIndex(songName);
		// A song missing from the settings is switched away from at once, and an error is logged.
		if (settingIndex == -1)
		{
			switchSong = true;
			SkyDebug.LogError("[MusicSubControllerCore].OnPlaylistSongLooped: No loop settings found for " + songName);
		}
		else
		{
			var loopSettings = MusicLoopSettings.GetSettings();
			var currLoopTime = musicController.loopTimes[songName];
			// Example, Music_01 with minimum 2 and maximum 4: count 1 keeps looping, counts 2 and
			// 3 switch on a 50% roll, and a count of 4 or more always switches.
			if (currLoopTime >= loopSettings[settingIndex].minLoopTime)
			{
				if (currLoopTime < loopSettings[settingIndex].maxLoopTime)
				{
					// 50% chance of going to next song on top of the min time met condition.
					if (Random.Range(0, 2) == 0)
					{
						switchSong = true;
					}
				}
				else
				{
					switchSong = true;
				}
			}
		}

		return switchSong;
	}

	void QueueNextSongIfLoopTimeMaxed(AudioController audioCtrl, string curSongName)
	{
		if (IsLoopTimeMaxed(audioCtrl, curSongName))
		{
			PlaylistController playlistController = PlaylistController.InstanceByName(PlaylistControllerName);
			MasterAudio.Playlist playlist = MasterAudio.GrabPlaylist(playlistController.PlaylistName);
			// Restores the master crossfade setting for the switch.
			playlist.crossfadeMode = MasterAudio.Playlist.CrossfadeTimeMode.UseMasterSetting;
			// Now enqueue the next song
			int curIndex = GetLoopSettingIndex(curSongName);
			var loopSettings = MusicLoopSettings.GetSettings();
			// Wraps to the start: Music_01 queues Music_02, Music_02 queues Music_01_Intro, and an
			// unknown song (index -1) queues the first entry.
			MusicLoopSetting nextSong = loopSettings[(curIndex + 1) % loopSettings.Length];
			if (!string.IsNullOrEmpty(nextSong.introName))
			{
				playlistController.QueuePlaylistClip(nextSong.introName);
			}
			else
			{
				playlistController.QueuePlaylistClip(nextSong.songName);
			}
		}
	}
}
