/*
 * Sound-effect controller whose mute state and play and stop calls are all carried out by
 * SfxControllerCore on this instance.
 */
namespace Miraren.Audio
{
    public class SfxController : AudioController
    {
        public bool GetIsUnmute() => SfxControllerCore.GetIsUnmute(this);

        /// <summary>
        /// isSetPrefs defaults to true, so a plain call also saves the setting; AudioSubView passes
        /// false when it restores it at start.
        /// </summary>
        public void SetIsUnmute(bool isUnmute, bool isSetPrefs = true) => SfxControllerCore.SetIsUnmute(this, isUnmute, isSetPrefs);

        public void PlaySound(string soundGroupName, float fadeTime = 0f) => SfxControllerCore.OnPlaySound(this, soundGroupName, fadeTime);

        public void StopSound(string soundGroupName, float fadeTime = 0f) => SfxControllerCore.OnStopSound(this, soundGroupName, fadeTime);
    }
}
