using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Analytics;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The player buys a challenge gacha roll.
    /// </summary>
    public class ViewEventChallengeGachaPurchaseData : EventData
    {
    }

    /// <summary>
    /// The player rerolls the challenge gacha (by watching an ad).
    /// </summary>
    public class ViewEventChallengeGachaRerollData : EventData
    {
    }

    /// <summary>
    /// The player's picks in a challenge vote, to send to the server.
    /// </summary>
    public class ViewEventChallengeVoteToServerData : EventData
    {
        public string eventId;
        public string challengeDefId;
        public string[] pids;
    }

    /// <summary>
    /// The decor shop overlay is asked to open, and from where.
    /// </summary>
    public class ViewEventDecorShopOverlayOpenData : EventData
    {
        public AnalyticsSource source;
    }

    /// <summary>
    /// The player picked one decor of a yard slot's choices, and the cost to pay.
    /// </summary>
    public class ViewEventDecorSlotChoiceSelectedData : EventData
    {
        public string decorSlotId;
        public LootChoice secondaryChoice;
        public int choiceIndex;
        public int costIndex;
    }

    /// <summary>
    /// The player asks to upgrade a yard decor slot with the choice shown.
    /// </summary>
    public class ViewEventDecorSlotUpgradeRequestedData : EventData
    {
        public string decorSlotId;
        public LootChoice primaryChoice;
    }

    /// <summary>
    /// The player chose a house for a request.
    /// </summary>
    public class ViewEventHouseChosenData : EventData
    {
        public string houseTemplateId;
    }

    /// <summary>
    /// The player flips a placed decor.
    /// </summary>
    public class ViewEventHouseDecorFlipRequestedData : EventData
    {
        public HouseType houseType;
        public long decorInstanceId;
    }

    /// <summary>
    /// The player clears every removable decor of a house.
    /// </summary>
    public class ViewEventHouseDecorInstanceRemoveAllRequestedData : EventData
    {
        public HouseType houseType;
    }

    /// <summary>
    /// The player removes a placed decor.
    /// </summary>
    public class ViewEventHouseDecorInstanceRemoveRequestedData : EventData
    {
        public HouseType houseType;
        public long decorInstanceId;
    }

    /// <summary>
    /// The player previews a decor in a house before buying it.
    /// </summary>
    public class ViewEventHouseDecorPreviewCreateRequestedData : EventData
    {
        public HouseType houseType;
        public string decorTemplateId;
        public Vector2 pos;
        public Vector2 scale;
    }

    /// <summary>
    /// The decor preview of a house is taken away.
    /// </summary>
    public class ViewEventHouseDecorPreviewRemoveRequestedData : EventData
    {
        public HouseType houseType;
    }

    /// <summary>
    /// The player moves a decor a layer forward or back.
    /// </summary>
    public class ViewEventHouseDecorSortingChangeRequestedData : EventData
    {
        public HouseType houseType;
        public long decorInstanceId;
        public SkySortLayerType sortLayer;
        public int sortOrder;
    }

    /// <summary>
    /// The player unlocks a decor a house request needs.
    /// </summary>
    public class ViewEventHouseDecorUnlockRequestedData : EventData
    {
        public HouseType houseType;
        public string decorTemplateId;
        public int decorIndex;
    }

    /// <summary>
    /// The player completes the current house request.
    /// </summary>
    public class ViewEventHouseRequestCompletedData : EventData
    {
    }

    /// <summary>
    /// The player flips a unit placed in a house.
    /// </summary>
    public class ViewEventHouseUnitFlipRequestedData : EventData
    {
        public HouseType houseType;
        public long decorInstanceId;
    }

    /// <summary>
    /// The player takes a unit out of a house.
    /// </summary>
    public class ViewEventHouseUnitInstanceRemoveRequestedData : EventData
    {
        public HouseType houseType;
        public long instanceId;
    }

    /// <summary>
    /// A house view was made for the house.
    /// </summary>
    public class ViewEventHouseViewCreatedData : EventData
    {
        public HouseType houseType;
    }

    /// <summary>
    /// The house view of the house was taken away.
    /// </summary>
    public class ViewEventHouseViewRemovedData : EventData
    {
        public HouseType houseType;
    }

    /// <summary>
    /// The player picked one of mama bear's rewards.
    /// </summary>
    public class ViewEventMamaBearRewardSelectedData : EventData
    {
        public long unitInstanceId;
        public int selectIndex;
    }

    /// <summary>
    /// The player asks to prestige the yard.
    /// </summary>
    public class ViewEventYardPrestigeRequestedData : EventData
    {
    }

    /// <summary>
    /// The player rolls the challenge gacha.
    /// </summary>
    public class ViewEventChallengeGachaRollData : EventData
    {
    }

    /// <summary>
    /// The player asks to start voting on other players' challenge houses.
    /// </summary>
    public class ViewEventChallengeVoteStartRequestedData : EventData
    {
    }

    /// <summary>
    /// The player buys a step of the decor series offer.
    /// </summary>
    public class ViewEventDecorSeriesPurchaseRequestedData : EventData
    {
        public int stepIndex;
    }

    /// <summary>
    /// The daily decor shop stages a decor in the shop room to preview it (a null id only clears the preview).
    /// </summary>
    public class ViewEventDecorShopPreviewRequestedData : EventData
    {
        public string decorTemplateId;
        public Vector2 pos;
        public Vector2 scale;
    }

    /// <summary>
    /// The player confirms buying a decor of the daily decor shop.
    /// </summary>
    public class ViewEventDecorShopPurchaseConfirmedData : EventData
    {
        public string decorTemplateId;
    }

    /// <summary>
    /// The player submits a challenge house design, its render encoded as base64.
    /// </summary>
    public class ViewEventHouseChallengeSubmitRequestedData : EventData
    {
        public string challengeDefId;
        public string texEncoded;
    }

    /// <summary>
    /// The player asks to unlock a decor of the catalog.
    /// </summary>
    public class ViewEventHouseDecorCatalogUnlockRequestedData : EventData
    {
        public string decorTemplateId;
    }

    /// <summary>
    /// The player places a decor from the inventory in a house.
    /// </summary>
    public class ViewEventHouseDecorInstanceCreateRequestedData : EventData
    {
        public HouseType houseType;
        public string templateId;
        public Vector2 pos;
        public Vector2 scale;
    }

    /// <summary>
    /// The player moved a placed decor to a new room position.
    /// </summary>
    public class ViewEventHouseDecorInstanceMoveRequestedData : EventData
    {
        public HouseType houseType;
        public long decorInstanceId;
        public Vector2 pos;
    }

    /// <summary>
    /// The player places a unit (a pet) from the inventory in a house.
    /// </summary>
    public class ViewEventHouseUnitInstanceCreateRequestedData : EventData
    {
        public HouseType houseType;
        public string templateId;
        public Vector2 pos;
        public Vector2 scale;
    }

    /// <summary>
    /// The player moved a house unit to a new room position, facing one way.
    /// </summary>
    public class ViewEventHouseUnitMoveRequestedData : EventData
    {
        public HouseType houseType;
        public long houseUnitInstanceId;
        public Vector2 pos;
        public bool isFaceRight;
    }
}
