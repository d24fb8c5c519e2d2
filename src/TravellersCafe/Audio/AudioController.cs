/*
 * Audio controllers hold little state of their own and pass their lifecycle, per-frame updates and
 * sound calls to AudioControllerManager or to MusicControllerCore and SfxControllerCore, handing
 * themselves along each time. Initialize sets IsInitialized before it notifies the manager, and
 * Unload notifies the manager before it clears the flag. ReceiveEvent forwards a custom event only
 * while the controller is initialized and only if that name was first added with
 * AddCustomEventToSubscribe.
 */
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Audio
{
    /// <summary>
    /// A cafe audio controller. Its logic lives in the matching "&lt;Type&gt;Core" class, reached through
    /// AudioControllerManager.
    /// </summary>
    public abstract class AudioController
    {
        /// <summary>
        /// Event names that ReceiveEvent lets through. AddCustomEventToSubscribe keeps each name
        /// only once.
        /// </summary>
        readonly List<string> customEventsToSubscribe = new List<string>();

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            // The flag is set first, so it is already true while the manager's OnInitialized runs.
            IsInitialized = true;
            AudioControllerManager.OnInitialized(this);
        }

        public void Unload()
        {
            // The manager is notified while IsInitialized is still true, and the flag is cleared
            // afterwards.
            AudioControllerManager.OnUnload(this);
            IsInitialized = false;
        }

        public void OnUpdate(float deltaTime) => AudioControllerManager.OnUpdate(this, deltaTime);

        public void OnUpdateFourFPS(float deltaTime) => AudioControllerManager.OnUpdateFourFPS(this, deltaTime);

        public void AddCustomEventToSubscribe(string customEventName)
        {
            // Adding the same name twice leaves a single entry.
            if (!customEventsToSubscribe.Contains(customEventName))
            {
                customEventsToSubscribe.Add(customEventName);
            }
        }

        /// <summary>
        /// Called by the sound system when a custom event fires; only subscribed events reach the core.
        /// </summary>
        public void ReceiveEvent(string customEventName)
        {
            // Events that arrive before Initialize or after Unload are dropped, and so are names
            // that were never added.
            if (IsInitialized && customEventsToSubscribe.Contains(customEventName))
            {
                AudioControllerManager.ReceiveEvent(this, customEventName);
            }
        }
    }

    public class MusicController : AudioController
    {
        /// <summary>
        /// How many times each song has played in a row, by song name.
        /// </summary>
        public Dictionary<string, int> loopTimes = new Dictionary<string, int>();

        public bool GetIsUnmute() => MusicControllerCore.GetIsUnmute(this);

        public void SetIsUnmute(bool isUnmute, bool isSetPrefs = true) => MusicControllerCore.SetIsUnmute(this, isUnmute, isSetPrefs);

        public void OnSongEnded(string songName) => MusicControllerCore.OnSongEnded(this, songName);

        public void OnSongLooped(string songName) => MusicControllerCore.OnSongLooped(this, songName);
    }

    public class SfxController : AudioController
    {
        public bool GetIsUnmute() => SfxControllerCore.GetIsUnmute(this);

        public void SetIsUnmute(bool isUnmute, bool isSetPrefs = true) => SfxControllerCore.SetIsUnmute(this, isUnmute, isSetPrefs);

        public void PlaySound(string soundGroupName, float fadeTime = 0f) => SfxControllerCore.OnPlaySound(this, soundGroupName, fadeTime);

        public void StopSound(string soundGroupName, float fadeTime = 0f) => SfxControllerCore.OnStopSound(this, soundGroupName, fadeTime);
    }
}
