using Miraren.AdorableGarden.Model;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Chest opening page for a perk: its icon and description (UIChestOpeningItemPagePerkExt).
    /// </summary>
    public class UIChestOpeningItemPagePerk : UIChestOpeningItemPage
    {
        public TMP_Text perkDesc;
        public SkyAssetSpriteRenderer perkIcon;

        protected override void OnInitialize(BaseGame game, BaseGameView gameView) => UIChestOpeningItemPagePerkExt.OnInitialize(game, gameView, this);
    }
}
