using System.Collections.Generic;

namespace Miraren.Audio
{
    /// <summary>
    /// A view-side audio controller. Its logic lives in the matching "&lt;Type&gt;Core" class, reached
    /// through AudioControllerManager.
    /// </summary>
    public abstract class AudioController
    {
        readonly List<string> customEventsToSubscribe = new List<string>();

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            IsInitialized = true;
            AudioControllerManager.OnInitialized(this);
        }

        public void Unload()
        {
            AudioControllerManager.OnUnload(this);
            IsInitialized = false;
        }

        public void OnUpdate(float deltaTime) => AudioControllerManager.OnUpdate(this, deltaTime);

        public void OnUpdateFourFPS(float deltaTime) => AudioControllerManager.OnUpdateFourFPS(this, deltaTime);

        public void AddCustomEventToSubscribe(string customEventName)
        {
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
            if (IsInitialized && customEventsToSubscribe.Contains(customEventName))
            {
                AudioControllerManager.ReceiveEvent(this, customEventName);
            }
        }
    }
}
