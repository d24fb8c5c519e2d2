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
        public Color primaryDeltaColor = new Color(0f, 1f, 0f, 1f);
        public Color secondDeltaColor = new Color(0f, 1f, 0f, 1f);

        public override void OnInitialize() => UIOutfitInfoPerksExt.OnInitialize(game, gameView, this);
    }
}
