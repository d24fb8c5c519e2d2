using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The skip-it pass offer: the claims left and the time to the next one
    /// (StoreItemInfoSkipItPassExt).
    /// </summary>
    public partial class StoreItemInfoSkipItPass : StoreItemInfo
    {
        public GameObject claimsLeftPanel;
        public TMP_Text claimsLeftText;
        public GameObject nextTimerPanel;
        public TMP_Text nextTimer;

        protected override void OnInitialize() => StoreItemInfoSkipItPassExt.OnInitialize(game, gameView, this);

        public override void OnUpdateFourFPS() => StoreItemInfoSkipItPassExt.OnUpdateFourFPS(game, gameView, this);
    }
}
