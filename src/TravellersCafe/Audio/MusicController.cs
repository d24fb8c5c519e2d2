/*
 * Music logic together with metadata lookup helpers. MusicControllerCore subscribes to the
 * playlist's song-started and song-looped events and keeps a loop counter per song on the
 * MusicController. After enough loops it queues the next song in a fixed rotation, using that
 * song's intro clip when one is set. Songs that do not loop play with no crossfade. Mute state for
 * playlists and the ambience bus persists in PlayerPrefs.
 */
using System;
using UnityEngine;
using Miraren;
using Miraren.TravellersCafe.Model;

using DarkTonic.MasterAudio;
using System.Collections.Generic;
namespace Miraren.TravellersCafe.Audio
{
    public static class MusicSettingExt
    {
        /// <summary>
        /// Linear search that returns the first entry whose PropertyName matches. A null list or no
        /// match returns defaultValue.
        /// </summary>
        public static bool GetMetadataBoolValue(this MusicSetting musicSettings, string propertyName, bool defaultValue = false)
        {
            if (musicSettings.metadataBoolValues != null)
            {
                foreach (var metaData in musicSettings.metadataBoolValues)
                {
                    if (metaData.PropertyName == propertyName)
                        return metaData.Value;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Same lookup as the bool version, over the float entries.
        /// </summary>
        public static float GetMetadataFloatValue(this MusicSetting musicSettings, string propertyName, float defaultValue = 0)
        {
            if (musicSettings.metadataFloatValues != null)
            {
                foreach (var metaData in musicSettings.metadataFloatValues)
                {
                    if (metaData.PropertyName == propertyName)
                        return metaData.Value;
                }
            }
            return defaultValue;
        }
    }

    #region logic
    public class MusicControllerCore : AudioControllerCore
    {
        /// <summary>
        /// Rotation entry: the song loops at least minLoopTime times and moves on once it reaches
        /// maxLoopTime.
        /// </summary>
        struct MusicLoopSetting
        {
            public string introName;
            public string songName;
            public int minLoopTime;
            public int maxLoopTime;
        }

        /// <summary>
        /// List order is the rotation order, and after the last entry it wraps to the first.
        /// Music_02 has no intro, so its song clip is queued directly.
        /// </summary>
        private List<MusicLoopSetting> loopSettings = new List<MusicLoopSetting>()
        {
            new MusicLoopSetting()
            { 
                songName = "Music_01",
                minLoopTime = 2, 
                maxLoopTime = 4,
                introName = "Music_01_Intro",
            },
            new MusicLoopSetting()
            { 
                songName = "Music_02",
                minLoopTime = 2, 
                maxLoopTime = 3,
            },
        };
        
        /// <summary>
        /// PlayerPrefs key for the music mute state. A missing value counts as unmuted.
        /// </summary>
        const string KEY_MUSIC_UNMUTE          = "AudioMusicUnmute";
        const string BUS_AMBIENCE = "Ambience";
        const string PlaylistControllerName = "PlaylistCtrl_Music";
        /// <summary>
        /// Custom event names passed to the controller at init and compared in ReceiveEvent.
        /// </summary>
        const string MusicSongStarted = "PlaylistSongStarted_Music";
        const string MusicPlaylistLooped = "PlaylistSongLooped_Music";
        
        public override void OnInitialized(AudioController audioCtrl)
        {
            base.OnInitialized(audioCtrl);
            audioCtrl.AddCustomEventToSubscribe(MusicSongStarted);
            audioCtrl.AddCustomEventToSubscribe(MusicPlaylistLooped);
            // Runs the start logic once for a song that is already current at init. It returns
            // early if there is none.
            OnMusicSongStarted(audioCtrl);
        }

        public static bool GetIsUnmute(MusicController ctrl)
        {
            // ctrl is unused: the setting is global and defaults to 1, which means unmuted.
            return PlayerPrefs.GetInt(KEY_MUSIC_UNMUTE, 1) == 1;
        }

        /// <summary>
        /// With isSetPrefs false the mute applies only to this session and the stored preference is
        /// left unchanged.
        /// </summary>
        public static void SetIsUnmute(MusicController ctrl, bool isUnmute, bool isSetPrefs)
        {
            if (isUnmute)
            {
                MasterAudio.UnmuteAllPlaylists();
                MasterAudio.UnmuteBus(BUS_AMBIENCE, true);
            }
            else
            {
                MasterAudio.MuteAllPlaylists();
                MasterAudio.MuteBus(BUS_AMBIENCE);
            }

            if (isSetPrefs)
                PlayerPrefs.SetInt(KEY_MUSIC_UNMUTE, isUnmute ? 1 : 0);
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
            var ctrlInst = PlaylistController.InstanceByName(PlaylistControllerName);
            // The null-conditional covers both a missing playlist controller and a controller with
            // no current song.
            if (ctrlInst?.CurrentSong == null)
                return;

            SkyDebug.Log("[MusicControllerCore].OnMusicSongStarted: " + ctrlInst.CurrentSong.songName);

            var playlist = MasterAudio.GrabPlaylist(ctrlInst.PlaylistName);

            // Starting a looping song resets its counter to 1 and checks it at once. For Music_01
            // (min 2), a count of 1 keeps the song playing.
            if (ctrlInst.CurrentSong.isLoop)
            {
                // Assumes audioCtrl is a MusicController; with any other controller the cast gives
                // null and the counter write throws.
                playlist.crossfadeMode = MasterAudio.Playlist.CrossfadeTimeMode.UseMasterSetting;
                (audioCtrl as MusicController).loopTimes[ctrlInst.CurrentSong.songName] = 1;

                QueueNextSongIfLoopTimeMaxed(audioCtrl, ctrlInst.CurrentSong.songName);
            }
            else
            { 
                // Override with a time of 0 makes the next transition a hard cut instead of a
                // crossfade.
                playlist.crossfadeMode   = MasterAudio.Playlist.CrossfadeTimeMode.Override;
                playlist.crossFadeTime   = 0f;
            }
        }

        void OnPlaylistSongLooped(AudioController audioCtrl)
        {
            var ctrlInst = PlaylistController.InstanceByName(PlaylistControllerName);
            var musicCtrl = audioCtrl as MusicController;
            // Unlike the start handler, this has no null check, so the playlist controller and a
            // current song must exist when this event arrives.
            var currSongName = ctrlInst.CurrentSong.songName;

            // A song that loops without a prior start event is seeded at 1 and then incremented to
            // 2.
            if (musicCtrl.loopTimes.ContainsKey(currSongName) == false)
                musicCtrl.loopTimes.Add(currSongName, 1);

            musicCtrl.loopTimes[currSongName]++;

            SkyDebug.Log($"[MusicControllerCore].OnPlaylistSongLooped: {ctrlInst.CurrentSong.songName} x {musicCtrl.loopTimes[currSongName]}");

            QueueNextSongIfLoopTimeMaxed(audioCtrl, currSongName);
        }

        private int GetLoopSettingIndex(string songName)
        {
            for(int i = 0; i < loopSettings.Count; ++i)
            {
                if (loopSettings[i].songName == songName)
                    return i;
            }
            // -1 marks a song that is not in loopSettings.
            return -1;
        }

        /// <summary>
        /// Decides whether to leave the current song. For Music_01 (min 2, max 4): a count of 1
        /// stays, a count of 2 or 3 leaves with a 50% chance, and a count of 4 or more always
        /// leaves. A song with no settings always leaves.
        /// </summary>
        private bool IsLoopTimeMaxed(AudioController audioCtrl, string songName)
        {
            var musicCtrl = audioCtrl as MusicController;

            var ret = false;

            int loopSettingIndex = GetLoopSettingIndex(songName);
            if (loopSettingIndex == -1)
            {
                ret = true;
                SkyDebug.LogError("[MusicSubControllerCore].OnPlaylistSongLooped: No loop settings found for " + songName);
            }
            else
            {
                // The indexer throws if the song has no counter. Both callers set one before
                // calling this.
                var currLoopTimes = musicCtrl.loopTimes[songName];
                if (currLoopTimes >= loopSettings[loopSettingIndex].minLoopTime)
                {
                    if (currLoopTimes < loopSettings[loopSettingIndex].maxLoopTime)
                    {
                        // Range(0, 2) with ints returns 0 or 1, so this is a coin flip each time
                        // the song loops.
                        if (UnityEngine.Random.Range(0, 2) == 0)
                            ret = true;
                    }
                    else
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }
        
        void QueueNextSongIfLoopTimeMaxed(AudioController audioCtrl, string curSongName)
        {
            if (IsLoopTimeMaxed(audioCtrl, curSongName))
            {
                var ctrlInst = PlaylistController.InstanceByName(PlaylistControllerName);
                var playlist = MasterAudio.GrabPlaylist(ctrlInst.PlaylistName);

                playlist.crossfadeMode = MasterAudio.Playlist.CrossfadeTimeMode.UseMasterSetting;

                var currSongIndex = GetLoopSettingIndex(curSongName);
                // Wraps around: Music_02 at index 1 gives (1+1)%2 = 0, which is Music_01, so its
                // intro is queued. A song with no settings gives -1, which also maps to index 0.
                var nextIndex = (currSongIndex + 1) % loopSettings.Count;
                var nextLoopSetting = loopSettings[nextIndex];

                if (string.IsNullOrEmpty(nextLoopSetting.introName) == false)
                    ctrlInst.QueuePlaylistClip(nextLoopSetting.introName, true);
                else
                    ctrlInst.QueuePlaylistClip(nextLoopSetting.songName, true);
            }
        }
    }
    #endregion
}
