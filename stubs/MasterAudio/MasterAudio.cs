// Stand-in for Master Audio (DarkTonic.MasterAudio): plays nothing, keeps bus, sound-group and playlist state, records each sound played, and plays playlists' songs for their clips' length, firing their custom events to the receivers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// All state is static and shared by every caller, so it carries over from one scene or test to
    /// the next unless a caller clears the public collections. PlaylistController objects register
    /// in s_instances on Awake, which MuteAllPlaylists and InstanceByName use, and look up their
    /// playlist by startPlaylistName in Start, so MusicPlaylists must be filled before that first
    /// frame. Each Update advances the current song by Time.deltaTime and fires its events through
    /// FireCustomEvent, which first drops receivers whose Transform has been destroyed.
    /// </summary>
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

        static readonly List<(ICustomEventReceiver receiver, Transform trans)> s_receivers = new List<(ICustomEventReceiver, Transform)>();

        /// <summary>The receiver gets the custom events it subscribes to while its object lives.</summary>
        public static void AddCustomEventReceiver(ICustomEventReceiver receiver, Transform receiverTrans)
        {
            s_receivers.Add((receiver, receiverTrans));
        }

        public static void FireCustomEvent(string customEventName, Transform originObject)
        {
            s_receivers.RemoveAll(r => r.trans == null);
            foreach ((ICustomEventReceiver receiver, Transform trans) in s_receivers.ToArray())
            {
                if (receiver.SubscribesToEvent(customEventName))
                {
                    receiver.ReceiveEvent(customEventName, originObject.position);
                }
            }
        }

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
            // Master Audio reaches the new volume over fadeTime; this stub stores it at once and
            // ignores fadeTime.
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

    public interface ICustomEventReceiver
    {
        bool SubscribesToEvent(string customEventName);

        void ReceiveEvent(string customEventName, Vector3 originPoint);
    }

    public class MusicSetting
    {
        public AudioClip clip;
        public string songName;
        public bool isLoop;
        public List<SongMetadataBoolValue> metadataBoolValues;
        public List<SongMetadataFloatValue> metadataFloatValues;
    }

    /// <summary>
    /// Plays a playlist from MasterAudio.MusicPlaylists, found by its object's name. A song with a clip ends after the
    /// clip's length: the first queued clip (ClipsQueued) plays next, else a looped song plays again, else the playlist's
    /// next song; a song starting fires songChangedCustomEvent and a song looping songLoopedCustomEvent. A song without
    /// a clip never ends, so it stays until one is queued while none plays.
    /// </summary>
    public class PlaylistController : MonoBehaviour
    {
        internal static readonly List<PlaylistController> s_instances = new List<PlaylistController>();

        public string startPlaylistName;
        public string songChangedCustomEvent;
        public string songLoopedCustomEvent;
        float songTime;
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
                PlaySong(m_playlist?.MusicSettings.FirstOrDefault());
            }
        }

        void Update()
        {
            if (CurrentSong?.clip == null)
            {
                return;
            }
            songTime += Time.deltaTime;
            if (songTime < CurrentSong.clip.length)
            {
                return;
            }
            songTime -= CurrentSong.clip.length;
            if (ClipsQueued.Count > 0)
            {
                MusicSetting next = ClipsQueued[0];
                ClipsQueued.RemoveAt(0);
                PlaySong(next);
            }
            else if (CurrentSong.isLoop)
            {
                FireEvent(songLoopedCustomEvent);
            }
            else
            {
                PlaySong(m_playlist.MusicSettings[(m_playlist.MusicSettings.IndexOf(CurrentSong) + 1) % m_playlist.MusicSettings.Count]);
            }
        }

        void PlaySong(MusicSetting song)
        {
            CurrentSong = song;
            songTime = 0f;
            if (song != null)
            {
                FireEvent(songChangedCustomEvent);
            }
        }

        void FireEvent(string customEventName)
        {
            if (!string.IsNullOrEmpty(customEventName))
            {
                MasterAudio.FireCustomEvent(customEventName, transform);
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
                PlaySong(song);
            }
            else
            {
                ClipsQueued.Add(song);
            }
        }
    }
}
