namespace Miraren.TravellersCafe.Audio
{
    /// <summary>
    /// Plays a sound effect through the audio sub-manager's SFX controller; without one it does nothing.
    /// </summary>
    public static partial class AudioTrigger
    {
        public static void PlaySound(string soundGroupName, float fadeTime = 0f)
        {
            MetaManager.instance?.GetSubManager<AudioSubManager>()?.GetController<SfxController>()?.PlaySound(soundGroupName, fadeTime);
        }

    }
}
