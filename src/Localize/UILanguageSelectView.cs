using Miraren.UI.MetaUI;

namespace Miraren.Localize
{
    /// <summary>
    /// The overlay where the player picks the game's language, opened from the settings.
    /// </summary>
    public class UILanguageSelectView : UIOverlay
    {
    }
}
