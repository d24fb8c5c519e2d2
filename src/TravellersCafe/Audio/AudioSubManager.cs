/*
 * Once player data is initialised, setup is handed to AudioSubManagerController together with the
 * meta manager and the loaded player data. Each frame every controller is ticked with the frame
 * delta, and on a quarter-second cadence it also gets OnUpdateFourFPS. Every custom event from the
 * sound system is passed to all controllers. Listener registration and removal are left to the
 * controller class.
 */
using System;
using DarkTonic.MasterAudio;
using Miraren.Account;
using UnityEngine;

namespace Miraren.TravellersCafe.Audio
{
    /// <summary>
    /// The cafe's audio sub-manager on MetaManager's object: once the account is loaded it makes the music and
    /// sound-effect controllers, ticks them, passes them the sound system's custom events, and keeps which audio
    /// listener is live.
    /// </summary>
    public class AudioSubManager : MetaSubManager, ICustomEventReceiver
    {
        public AudioListener defaultAudioListener;
        public AudioListener currentAudioListener;
        /// <summary>
        /// Starting with an empty array lets the update loop, event fan-out and GetController run
        /// before init without null checks.
        /// </summary>
        public AudioController[] controllers = new AudioController[0];

        float next4FPSAt;

        public T GetController<T>() where T : AudioController
        {
            // Array.Find stops at the first match, so only the first controller of a type is ever
            // returned, and null comes back when none is of type T.
            return Array.Find(controllers, controller => controller is T) as T;
        }

        /// <summary>
        /// Before init no event name is subscribed; after init every name is.
        /// </summary>
        public bool SubscribesToEvent(string customEventName) => IsInit();

        public void ReceiveEvent(string customEventName, Vector3 originPoint)
        {
            foreach (AudioController controller in controllers)
            {
                // originPoint is dropped, and controllers get only the event name.
                controller.ReceiveEvent(customEventName);
            }
        }

        public void RegisterAudioListener(AudioListener audioListener) => AudioSubManagerController.RegisterAudioListener(this, audioListener);

        public void UnregisterAudioListener(AudioListener audioListener) => AudioSubManagerController.UnregisterAudioListener(this, audioListener);

        protected override bool IsReadyToInit()
        {
            return MetaManager.instance.GetSubManager<PlayerDataSubManager>().IsInit();
        }

        protected override void OnInit()
        {
            AudioSubManagerController.OnInit(this, MetaManager.instance, MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayerData());
        }

        protected override void OnUpdate()
        {
            // Adding 0.25 instead of resetting carries any leftover time forward. With the counter
            // at 0 and 0.1-second frames, it goes to -0.1 and ticks, then moves 0.15, 0.05, then
            // -0.05 and ticks again. After one long frame it can stay at or below zero and tick on
            // several frames in a row.
            next4FPSAt -= Time.deltaTime;
            bool isFourFPSTick = next4FPSAt <= 0;
            if (isFourFPSTick)
            {
                next4FPSAt += 0.25f;
            }
            foreach (AudioController controller in controllers)
            {
                controller.OnUpdate(Time.deltaTime);
                if (isFourFPSTick)
                {
                    // The fixed 0.25 is passed in, not the time that actually passed since the
                    // last quarter tick.
                    controller.OnUpdateFourFPS(0.25f);
                }
            }
        }
    }
}
