using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// An outfit's rarity: its name, stars and graphics tinted in the rarity's colours.
    /// </summary>
    public partial class UIOutfitInfoRarity : UIOutfitInfoPart
    {
        public TMP_Text rarityText;
        public Graphic[] majorColorGraphics;
        public Graphic[] minorColorGraphics;
        public UIObjectPool starsPool;
        public SpriteSelector starsSelector;
        public GearRarity Rarity;

        public override void OnInitialize() => UIOutfitInfoRarityExt.OnInitialize(game, gameView, this);
    }
}
