using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// How many more times the offer can be bought, or that it is sold out
    /// (StoreItemInfoPurchaseCountExt).
    /// </summary>
    public class StoreItemInfoPurchaseCount : StoreItemInfo
    {
        public GameObject panel;
        public GameObject purchasedAllPanel;
        public TMP_Text countText;
        /// <summary>
        /// Shows the count as "left/limit" rather than the localized sentence.
        /// </summary>
        public bool numberOnly;
        /// <summary>
        /// Keeps the count shown on a single-purchase offer of a timed set.
        /// </summary>
        public bool showInfoIfHaveCD;

        protected override void OnInitialize() => StoreItemInfoPurchaseCountExt.OnInitialize(game, gameView, this);
    }
}
