using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// View events of the challenge house that any scene's view can raise (its HUD and overlays
    /// show over every scene).
    /// </summary>
    public partial class BaseGameView
    {
        public Action<ViewEventChallengeGachaPurchaseData> ViewEventChallengeGachaPurchase;
        public Action<ViewEventChallengeGachaRerollData> ViewEventChallengeGachaReroll;
        public Action<ViewEventSetDisplayHouseTypeData> ViewEventSetDisplayHouseType;
        public Action<ViewEventDecorShopOverlayOpenData> ViewEventDecorShopOverlayOpen;
        public Action<ViewEventHouseDecorCatalogUnlockRequestedData> ViewEventHouseDecorCatalogUnlockRequested;
    }
}
