namespace Miraren.TravellersCafe.Audio
{
    public static partial class AudioTrigger
    {
        /// <summary>
        /// Stops a looping sound effect (e.g. the oven's bread-done loop); without an SFX controller it does nothing.
        /// </summary>
        public static void StopSound(string soundGroupName, float fadeTime = 0f)
        {
            MetaManager.instance?.GetSubManager<AudioSubManager>()?.GetController<SfxController>()?.StopSound(soundGroupName, fadeTime);
        }
    }
}
