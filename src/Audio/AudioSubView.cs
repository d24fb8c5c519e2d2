/*
 * Runs the game's audio from one component. Awake makes sure a listener exists, and Start builds
 * the controllers through AudioSubViewController before IsInitialized turns on. From then on the
 * same controller array is ticked every frame and given a slower tick about every quarter second.
 * It also receives every custom event the sound system raises and is unloaded on destroy.
 * GetController is how other code reaches a controller by its type.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Miraren.Audio
{
    /// <summary>
    /// The audio sub-view: owns the music and SFX controllers and the listener, ticks the controllers
    /// every frame and four times a second, and passes them the sound system's custom events.
    /// </summary>
    public class AudioSubView : MonoBehaviour, ICustomEventReceiver
    {
        /// <summary>
        /// Seconds between slow ticks, so 0.25 s gives four a second.
        /// </summary>
        const float FourFPSInterval = 0.25f;

        public SkyAssetPrefab[] bundleSoundGroupPrefabs = new SkyAssetPrefab[0];
        public AudioListener defaultAudioListener;

        public AudioController[] Controllers { get; set; }
        public AudioListener CurrentAudioListener { get; set; }
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Time gathered since the last slow tick; it is handed to the controllers as is, so they
        /// see the real gap, which can pass 0.25 s on a long frame.
        /// </summary>
        float secSinceFourFPSUpdate;

        void Awake()
        {
            // Adds a listener on this object when none was assigned, so a default one always
            // exists.
            if (defaultAudioListener == null)
            {
                defaultAudioListener = gameObject.AddComponent<AudioListener>();
            }
        }

        void Start()
        {
            OnInitialize();
        }

        /// <summary>
        /// Creates the controllers, then applies the saved mute settings without saving them again.
        /// </summary>
        public void OnInitialize()
        {
            AudioSubViewController.OnInitialize(this);
            // Set only once the controllers are built, because Update, OnDestroy and
            // SubscribesToEvent all wait on this flag.
            IsInitialized = true;
            MusicController music = GetController<MusicController>();
            // Passing false applies the stored mute state again without writing it back.
            music?.SetIsUnmute(music.GetIsUnmute(), false);
            SfxController sfx = GetController<SfxController>();
            sfx?.SetIsUnmute(sfx.GetIsUnmute(), false);
        }

        public T GetController<T>() where T : AudioController
        {
            if (Controllers != null)
            {
                foreach (AudioController controller in Controllers)
                {
                    // Returns the first controller in array order that is T or derives from it;
                    // null when none matches or the array is unset.
                    if (controller is T match)
                    {
                        return match;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Every event name is accepted once the controllers exist, and none before.
        /// </summary>
        public bool SubscribesToEvent(string customEventName) => IsInitialized;

        public void ReceiveEvent(string customEventName, Vector3 originPoint)
        {
            foreach (AudioController controller in Controllers)
            {
                controller?.ReceiveEvent(customEventName);
            }
        }

        public void RegisterAudioListener(AudioListener audioListener) => AudioSubViewController.RegisterAudioListener(this, audioListener);

        public void UnregisterAudioListener(AudioListener audioListener) => AudioSubViewController.UnregisterAudioListener(this, audioListener);

        void Update()
        {
            if (!IsInitialized)
            {
                return;
            }
            secSinceFourFPSUpdate += Time.deltaTime;
            // Example: frames of 0.1 s bring the total to 0.1, 0.2, then 0.3; that frame passes
            // 0.25, so every controller gets OnUpdateFourFPS(0.3).
            bool isFourFPSUpdate = secSinceFourFPSUpdate >= FourFPSInterval;
            foreach (AudioController controller in Controllers)
            {
                controller?.OnUpdate(Time.deltaTime);
                if (isFourFPSUpdate)
                {
                    controller?.OnUpdateFourFPS(secSinceFourFPSUpdate);
                }
            }
            if (isFourFPSUpdate)
            {
                // Reset to zero rather than reduced by 0.25, so leftover time is dropped.
                secSinceFourFPSUpdate = 0f;
            }
        }

        void OnDestroy()
        {
            // Controllers are unloaded only if they were ever built.
            if (IsInitialized)
            {
                foreach (AudioController controller in Controllers)
                {
                    controller?.Unload();
                }
            }
        }
    }
}
