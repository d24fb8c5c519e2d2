using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Alert on an offer the player has enough to buy (StoreItemInfoAlertExt).
    /// </summary>
    public class StoreItemInfoAlert : StoreItemInfo
    {
        public UIAnchor anchorAlert;

        protected override void OnInitialize() => StoreItemInfoAlertExt.OnInitialize(game, gameView, this);

        public void OnUnload() => StoreItemInfoAlertExt.OnUnload(game, gameView, this);
    }
}
