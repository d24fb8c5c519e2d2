using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// An outfit's perks at its level, with the gain of the next level when asked.
    /// </summary>
    public class UIOutfitInfoPerks : UIOutfitInfoPart
    {
        public GameObject perksPanel;
        public TMP_Text primaryPerkText;
        public UIObjectPool secondaryPerkTextPool;
        public bool isShowNextLvlDelta;
        public Color primaryDeltaColor = Color.green;
        public Color secondDeltaColor = Color.green;

        public override void OnInitialize() => UIOutfitInfoPerksExt.OnInitialize(game, gameView, this);
    }
}
