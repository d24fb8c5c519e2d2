using Miraren.AdorableGarden.Template;
using TMPro;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A gear piece's rarity name, with graphics tinted in the rarity's colours.
    /// </summary>
    public partial class UIGearInfoRarity : UIGearInfoPart
    {
        public TMP_Text rarityText;
        public Graphic[] majorColorGraphics;
        public Graphic[] minorColorGraphics;
        public GearRarity Rarity;

        public override void OnInitialize() => UIGearInfoRarityExt.OnInitialize(game, gameView, this);
    }
}
