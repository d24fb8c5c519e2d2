using Miraren.Audio;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// The garden's mini-games (cookie cracker, pet tower) trigger their sound effects here, through
    /// the audio sub-view's SFX controller; without one it does nothing.
    /// </summary>
    public static class AudioTrigger
    {
        public static void PlaySound(string soundGroupName, float fadeTime = 0f)
        {
            global::MetaManager.instance?.view?.GetSubView<AudioSubView>()?.GetController<SfxController>()?.PlaySound(soundGroupName, fadeTime);
        }
    }
}
