// Stand-in for Master Audio (DarkTonic.MasterAudio): plays nothing, keeps bus, sound-group and playlist state and records each sound played.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public class Playlist
        {
            public enum CrossfadeTimeMode
            {
                UseMasterSetting,
                Override
            }

            public string playlistName;
            public List<MusicSetting> MusicSettings = new List<MusicSetting>();
            public CrossfadeTimeMode crossfadeMode;
            public float crossFadeTime = 1f;
        }

        static readonly Dictionary<string, SoundGroupVariation> s_variations = new Dictionary<string, SoundGroupVariation>();

        public static readonly List<Playlist> MusicPlaylists = new List<Playlist>();
        public static readonly HashSet<string> MutedBuses = new HashSet<string>();
        public static readonly HashSet<string> PlayingGroups = new HashSet<string>();
        public static readonly Dictionary<string, float> GroupVolumes = new Dictionary<string, float>();
        public static readonly List<(string group, float volume, float? pitch)> PlayedSounds = new List<(string, float, float?)>();

        public static Component Listener { get; private set; }

        /// <summary>Records the play and marks the group playing; every group exists, each with one variation object.</summary>
        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null)
        {
            PlayedSounds.Add((sType, volumePercentage, pitch));
            PlayingGroups.Add(sType);
            if (!s_variations.TryGetValue(sType, out SoundGroupVariation variation) || variation == null)
            {
                s_variations[sType] = variation = new GameObject(sType, typeof(SoundGroupVariation)).GetComponent<SoundGroupVariation>();
            }
            return new PlaySoundResult { SoundPlayed = true, ActingVariation = variation };
        }

        public static void StopAllOfSound(string sType)
        {
            PlayingGroups.Remove(sType);
        }

        /// <summary>Ends where the fade would: the group stopped.</summary>
        public static void FadeOutAllOfSound(string sType, float fadeTime)
        {
            PlayingGroups.Remove(sType);
        }

        public static void FadeSoundGroupToVolume(string sType, float newVolume, float fadeTime)
        {
            GroupVolumes[sType] = newVolume;
        }

        public static void MuteBus(string busName)
        {
            MutedBuses.Add(busName);
        }

        public static void UnmuteBus(string busName, bool shouldCheckMuteStatus = true)
        {
            MutedBuses.Remove(busName);
        }

        public static void MuteAllPlaylists()
        {
            PlaylistController.s_instances.ForEach(c => c.PlaylistIsMuted = true);
        }

        public static void UnmuteAllPlaylists()
        {
            PlaylistController.s_instances.ForEach(c => c.PlaylistIsMuted = false);
        }

        public static Playlist GrabPlaylist(string playlistName)
        {
            Playlist playlist = MusicPlaylists.Find(p => p.playlistName == playlistName);
            if (playlist == null)
            {
                Debug.LogError("Could not find Playlist '" + playlistName + "'.");
            }
            return playlist;
        }

        public static void AudioListenerChanged(Component listener)
        {
            Listener = listener;
        }
    }

    public class PlaySoundResult
    {
        public bool SoundPlayed;
        public SoundGroupVariation ActingVariation;
    }

    /// <summary>The object a sound group plays through.</summary>
    public class SoundGroupVariation : MonoBehaviour
    {
    }

    /// <summary>A prefab root whose sound groups join Master Audio; every group already plays here, so it adds none.</summary>
    public class DynamicSoundGroupCreator : MonoBehaviour
    {
    }

    public class SongMetadataBoolValue
    {
        public string PropertyName;
        public bool Value;
    }

    public class SongMetadataFloatValue
    {
        public string PropertyName;
        public float Value;
    }

    public class MusicSetting
    {
        public string songName;
        public bool isLoop;
        public List<SongMetadataBoolValue> metadataBoolValues;
        public List<SongMetadataFloatValue> metadataFloatValues;
    }

    /// <summary>
    /// Plays a playlist from MasterAudio.MusicPlaylists, found by its object's name. Songs never end here, so the current
    /// song stays until one is queued while none plays; queued clips wait in ClipsQueued.
    /// </summary>
    public class PlaylistController : MonoBehaviour
    {
        internal static readonly List<PlaylistController> s_instances = new List<PlaylistController>();

        public string startPlaylistName;
        public readonly List<MusicSetting> ClipsQueued = new List<MusicSetting>();
        MasterAudio.Playlist m_playlist;

        public bool PlaylistIsMuted { get; set; }
        public MusicSetting CurrentSong { get; private set; }
        public string PlaylistName => m_playlist?.playlistName;

        public static PlaylistController InstanceByName(string playlistControllerName)
        {
            return s_instances.Find(c => c.name == playlistControllerName);
        }

        void Awake()
        {
            s_instances.Add(this);
        }

        void OnDestroy()
        {
            s_instances.Remove(this);
        }

        void Start()
        {
            if (!string.IsNullOrEmpty(startPlaylistName))
            {
                m_playlist = MasterAudio.GrabPlaylist(startPlaylistName);
                CurrentSong = m_playlist?.MusicSettings.FirstOrDefault();
            }
        }

        public void QueuePlaylistClip(string clipName, bool scheduleNow = false)
        {
            MusicSetting song = m_playlist?.MusicSettings.Find(s => s.songName == clipName);
            if (song == null)
            {
                Debug.LogError("Could not find clip '" + clipName + "' in the current playlist.");
            }
            else if (CurrentSong == null)
            {
                CurrentSong = song;
            }
            else
            {
                ClipsQueued.Add(song);
            }
        }
    }
}
