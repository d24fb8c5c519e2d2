using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One outfit in the outfit grid: its info, who wears it, and whether it is locked or can
    /// level up.
    /// </summary>
    public class OutfitCell : OutfitCellBase
    {
        public UIOutfitInfo outfitInfo;
        public GameObject equippedPanel;
        public UIAvatarIcon equippedAvatarIcon;
        public CanvasGroup lockedPanel;
        public CanvasGroup lvlProgressPanel;
        public CanvasGroup unavailableIcon;
        public UIAnchor anchorAlert;

        public override void OnInitialize() => OutfitCellExt.OnInitialize(game, gameView, this);
        public void Refresh(string outfitId) => OutfitCellExt.Refresh(game, gameView, this, outfitId);
        public override void Refresh() => Refresh(TemplateId);
    }
}
