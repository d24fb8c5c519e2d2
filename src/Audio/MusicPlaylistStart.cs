using DarkTonic.MasterAudio;
using UnityEngine;

namespace Miraren.Audio
{
    /// <summary>
    /// The music playlist a scene holds, made by the start (the art is not part of the logic layer): the playlist "Music"
    /// with the songs the music settings name, each intro before its song (blank clips, an intro 5 s and a song 60 s
    /// long), played by the playlist controller PlaylistCtrl_Music, whose song events go to the scene's audio.
    /// </summary>
    public static class MusicPlaylistStart
    {
        const int FREQUENCY = 44100;

        public static PlaylistController Create<T>(Transform parent, T receiver) where T : Component, ICustomEventReceiver
        {
            MasterAudio.Playlist playlist = new MasterAudio.Playlist { playlistName = "Music" };
            foreach (MusicControllerCore.MusicLoopSetting setting in MusicLoopSettings.GetSettings())
            {
                if (!string.IsNullOrEmpty(setting.introName))
                {
                    playlist.MusicSettings.Add(new MusicSetting { songName = setting.introName, clip = AudioClip.Create(setting.introName, 5 * FREQUENCY, 2, FREQUENCY, false) });
                }
                playlist.MusicSettings.Add(new MusicSetting { songName = setting.songName, isLoop = true, clip = AudioClip.Create(setting.songName, 60 * FREQUENCY, 2, FREQUENCY, false) });
            }
            MasterAudio.MusicPlaylists.RemoveAll(p => p.playlistName == playlist.playlistName);
            MasterAudio.MusicPlaylists.Add(playlist);

            PlaylistController controller = new GameObject("PlaylistCtrl_Music").AddComponent<PlaylistController>();
            controller.transform.SetParent(parent, false);
            controller.startPlaylistName = playlist.playlistName;
            controller.songChangedCustomEvent = "PlaylistSongStarted_Music";
            controller.songLoopedCustomEvent = "PlaylistSongLooped_Music";
            MasterAudio.AddCustomEventReceiver(receiver, receiver.transform);
            return controller;
        }
    }
}
