using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Summary of a loot box: its name, roll count, icon, one odds row per chest and the featured
    /// outfits (LootBoxInfoViewExt).
    /// </summary>
    public class LootBoxInfoView : UIOverlay
    {
        public TMP_Text nameText;
        public TMP_Text itemCountText;
        public UIAnchor anchorIcon;
        public UIObjectPool gearViewPool;
        public UIObjectPool outfitViewPool;
        public GameObject featuredPanel;
        public FeaturedOutfitScroller outfitScroller;

        public void Initialize(BaseGame game, BaseGameView gameView, string lootboxTemplateId) => LootBoxInfoViewExt.Initialize(game, gameView, this, lootboxTemplateId);
    }
}
