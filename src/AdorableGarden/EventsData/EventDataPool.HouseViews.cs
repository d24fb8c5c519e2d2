/*
 * Fills payloads for house and yard views, decor shop and catalog actions, decor slots and series,
 * house challenges and gacha, and units entering or leaving the world or a house. Each factory
 * gets an instance from Get<T>, assigns its arguments to the matching fields and returns the
 * instance without checks. The parameterless factories return that instance untouched. Arrays and
 * lists are stored by reference, so any later change the caller makes to them shows through the
 * payload. Most house payloads carry a HouseType next to an instance id or a template id.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Analytics;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The house, yard and decor view events (and the catalog unlock model event) taken from the pool.
    /// </summary>
    public partial class EventDataPool
    {
        /// <summary>
        /// No fields are set; the payload is returned exactly as Get&lt;T&gt; supplies it, as in
        /// the reroll factory below.
        /// </summary>
        public ViewEventChallengeGachaPurchaseData GetViewEventChallengeGachaPurchaseData()
        {
            ViewEventChallengeGachaPurchaseData data = Get<ViewEventChallengeGachaPurchaseData>();
            return data;
        }

        public ViewEventChallengeGachaRerollData GetViewEventChallengeGachaRerollData()
        {
            ViewEventChallengeGachaRerollData data = Get<ViewEventChallengeGachaRerollData>();
            return data;
        }

        /// <summary>
        /// pids is stored by reference and not copied, so the caller should not refill that array
        /// while the payload is still in use. A null array is passed through.
        /// </summary>
        public ViewEventChallengeVoteToServerData GetViewEventChallengeVoteToServerData(string eventId, string challengeDefId, string[] pids)
        {
            ViewEventChallengeVoteToServerData data = Get<ViewEventChallengeVoteToServerData>();
            data.eventId = eventId;
            data.challengeDefId = challengeDefId;
            data.pids = pids;
            return data;
        }

        /// <summary>
        /// Records which AnalyticsSource opened the decor shop overlay; the value is copied as
        /// given.
        /// </summary>
        public ViewEventDecorShopOverlayOpenData GetViewEventDecorShopOverlayOpenData(AnalyticsSource source)
        {
            ViewEventDecorShopOverlayOpenData data = Get<ViewEventDecorShopOverlayOpenData>();
            data.source = source;
            return data;
        }

        /// <summary>
        /// Four values describe one choice: the slot id, the secondary LootChoice, and choiceIndex
        /// and costIndex, which are stored without any bounds check.
        /// </summary>
        public ViewEventDecorSlotChoiceSelectedData GetViewEventDecorSlotChoiceSelectedData(string decorSlotId, LootChoice secondaryChoice, int choiceIndex, int costIndex)
        {
            ViewEventDecorSlotChoiceSelectedData data = Get<ViewEventDecorSlotChoiceSelectedData>();
            data.decorSlotId = decorSlotId;
            data.secondaryChoice = secondaryChoice;
            data.choiceIndex = choiceIndex;
            data.costIndex = costIndex;
            return data;
        }

        /// <summary>
        /// Unlike the selection payload above, the upgrade request carries the primary LootChoice
        /// and no indexes.
        /// </summary>
        public ViewEventDecorSlotUpgradeRequestedData GetViewEventDecorSlotUpgradeRequestedData(string decorSlotId, LootChoice primaryChoice)
        {
            ViewEventDecorSlotUpgradeRequestedData data = Get<ViewEventDecorSlotUpgradeRequestedData>();
            data.decorSlotId = decorSlotId;
            data.primaryChoice = primaryChoice;
            return data;
        }

        /// <summary>
        /// Only the house template id is stored; no HouseType is attached, unlike most requests in
        /// this file.
        /// </summary>
        public ViewEventHouseChosenData GetViewEventHouseChosenData(string houseTemplateId)
        {
            ViewEventHouseChosenData data = Get<ViewEventHouseChosenData>();
            data.houseTemplateId = houseTemplateId;
            return data;
        }

        /// <summary>
        /// A flip request needs just the house and the decor instance id;
        /// GetModelEventHouseDecorFlippedData further down fills the same two values into its own
        /// payload.
        /// </summary>
        public ViewEventHouseDecorFlipRequestedData GetViewEventHouseDecorFlipRequestedData(HouseType houseType, long decorInstanceId)
        {
            ViewEventHouseDecorFlipRequestedData data = Get<ViewEventHouseDecorFlipRequestedData>();
            data.houseType = houseType;
            data.decorInstanceId = decorInstanceId;
            return data;
        }

        /// <summary>
        /// Carries only the house, with no instance id or template id.
        /// </summary>
        public ViewEventHouseDecorInstanceRemoveAllRequestedData GetViewEventHouseDecorInstanceRemoveAllRequestedData(HouseType houseType)
        {
            ViewEventHouseDecorInstanceRemoveAllRequestedData data = Get<ViewEventHouseDecorInstanceRemoveAllRequestedData>();
            data.houseType = houseType;
            return data;
        }

        public ViewEventHouseDecorInstanceRemoveRequestedData GetViewEventHouseDecorInstanceRemoveRequestedData(HouseType houseType, long decorInstanceId)
        {
            ViewEventHouseDecorInstanceRemoveRequestedData data = Get<ViewEventHouseDecorInstanceRemoveRequestedData>();
            data.houseType = houseType;
            data.decorInstanceId = decorInstanceId;
            return data;
        }

        /// <summary>
        /// Create requests for previews are keyed by template id and carry position and scale. The
        /// remove request below stores only the house and names no template.
        /// </summary>
        public ViewEventHouseDecorPreviewCreateRequestedData GetViewEventHouseDecorPreviewCreateRequestedData(HouseType houseType, string decorTemplateId, Vector2 pos, Vector2 scale)
        {
            ViewEventHouseDecorPreviewCreateRequestedData data = Get<ViewEventHouseDecorPreviewCreateRequestedData>();
            data.houseType = houseType;
            data.decorTemplateId = decorTemplateId;
            data.pos = pos;
            data.scale = scale;
            return data;
        }

        public ViewEventHouseDecorPreviewRemoveRequestedData GetViewEventHouseDecorPreviewRemoveRequestedData(HouseType houseType)
        {
            ViewEventHouseDecorPreviewRemoveRequestedData data = Get<ViewEventHouseDecorPreviewRemoveRequestedData>();
            data.houseType = houseType;
            return data;
        }

        /// <summary>
        /// The instanceId parameter is written to the decorInstanceId field, so that is the field
        /// to read it from.
        /// </summary>
        public ViewEventHouseDecorSortingChangeRequestedData GetViewEventHouseDecorSortingChangeRequestedData(HouseType houseType, long instanceId, SkySortLayerType sortLayer, int sortOrder)
        {
            ViewEventHouseDecorSortingChangeRequestedData data = Get<ViewEventHouseDecorSortingChangeRequestedData>();
            data.houseType = houseType;
            data.decorInstanceId = instanceId;
            data.sortLayer = sortLayer;
            data.sortOrder = sortOrder;
            return data;
        }

        /// <summary>
        /// decorIndex is stored along with the template id and is not checked against any range.
        /// </summary>
        public ViewEventHouseDecorUnlockRequestedData GetViewEventHouseDecorUnlockRequestedData(HouseType houseType, string decorTemplateId, int decorIndex)
        {
            ViewEventHouseDecorUnlockRequestedData data = Get<ViewEventHouseDecorUnlockRequestedData>();
            data.houseType = houseType;
            data.decorTemplateId = decorTemplateId;
            data.decorIndex = decorIndex;
            return data;
        }

        /// <summary>
        /// Takes no arguments and returns the instance from Get&lt;T&gt; as is.
        /// </summary>
        public ViewEventHouseRequestCompletedData GetViewEventHouseRequestCompletedData()
        {
            ViewEventHouseRequestCompletedData data = Get<ViewEventHouseRequestCompletedData>();
            return data;
        }

        /// <summary>
        /// The unit's instance id goes into the decorInstanceId field, while the unit remove
        /// request below stores it in instanceId, so each payload's own field has to be read.
        /// </summary>
        public ViewEventHouseUnitFlipRequestedData GetViewEventHouseUnitFlipRequestedData(HouseType houseType, long unitInstanceId)
        {
            ViewEventHouseUnitFlipRequestedData data = Get<ViewEventHouseUnitFlipRequestedData>();
            data.houseType = houseType;
            data.decorInstanceId = unitInstanceId;
            return data;
        }

        public ViewEventHouseUnitInstanceRemoveRequestedData GetViewEventHouseUnitInstanceRemoveRequestedData(HouseType houseType, long unitInstanceId)
        {
            ViewEventHouseUnitInstanceRemoveRequestedData data = Get<ViewEventHouseUnitInstanceRemoveRequestedData>();
            data.houseType = houseType;
            data.instanceId = unitInstanceId;
            return data;
        }

        /// <summary>
        /// The created and removed view payloads carry only the house and are built the same way,
        /// differing only in type.
        /// </summary>
        public ViewEventHouseViewCreatedData GetViewEventHouseViewCreatedData(HouseType houseType)
        {
            ViewEventHouseViewCreatedData data = Get<ViewEventHouseViewCreatedData>();
            data.houseType = houseType;
            return data;
        }

        public ViewEventHouseViewRemovedData GetViewEventHouseViewRemovedData(HouseType houseType)
        {
            ViewEventHouseViewRemovedData data = Get<ViewEventHouseViewRemovedData>();
            data.houseType = houseType;
            return data;
        }

        /// <summary>
        /// choiceIndex is written to the selectIndex field together with the unit instance id; the
        /// index is not range-checked.
        /// </summary>
        public ViewEventMamaBearRewardSelectedData GetViewEventMamaBearRewardSelectedData(long unitInstanceId, int choiceIndex)
        {
            ViewEventMamaBearRewardSelectedData data = Get<ViewEventMamaBearRewardSelectedData>();
            data.unitInstanceId = unitInstanceId;
            data.selectIndex = choiceIndex;
            return data;
        }

        /// <summary>
        /// No fields are set; the instance from Get&lt;T&gt; is returned unchanged.
        /// </summary>
        public ViewEventYardPrestigeRequestedData GetViewEventYardPrestigeRequestedData()
        {
            ViewEventYardPrestigeRequestedData data = Get<ViewEventYardPrestigeRequestedData>();
            return data;
        }

        /// <summary>
        /// Pairs the unlocked template id with its LootChest reward; a null reward is stored as is.
        /// </summary>
        public ModelEventHouseDecorCatalogUnlockedData GetModelEventHouseDecorCatalogUnlockedData(string decorTemplateId, LootChest reward)
        {
            ModelEventHouseDecorCatalogUnlockedData data = Get<ModelEventHouseDecorCatalogUnlockedData>();
            data.decorTemplateId = decorTemplateId;
            data.reward = reward;
            return data;
        }

        /// <summary>
        /// Stores the slot id and decor id, both strings, without checking that the decor fits the
        /// slot.
        /// </summary>
        public ViewEventDecorPreviewRequestedData GetViewEventDecorPreviewRequestedData(string decorSlotId, string decorId)
        {
            ViewEventDecorPreviewRequestedData data = Get<ViewEventDecorPreviewRequestedData>();
            data.decorSlotId = decorSlotId;
            data.decorId = decorId;
            return data;
        }

        /// <summary>
        /// Both flags default to false and are written on every call, so leaving them out gives
        /// false no matter what the instance held before.
        /// </summary>
        public ViewEventSetDisplayHouseTypeData GetViewEventSetDisplayHouseTypeData(HouseType houseType, bool isMakeSureLoaded = false, bool ignoreLock = false)
        {
            ViewEventSetDisplayHouseTypeData data = Get<ViewEventSetDisplayHouseTypeData>();
            data.houseType = houseType;
            data.isMakeSureLoaded = isMakeSureLoaded;
            data.ignoreLock = ignoreLock;
            return data;
        }

        /// <summary>
        /// Carries only the house, without the two flags that the display-type request above sets.
        /// </summary>
        public ModelEventHouseChangedData GetModelEventHouseChangedData(HouseType houseType)
        {
            ModelEventHouseChangedData data = Get<ModelEventHouseChangedData>();
            data.houseType = houseType;
            return data;
        }

        /// <summary>
        /// The roll and vote-start requests below set no fields and return the instance from
        /// Get&lt;T&gt; unchanged.
        /// </summary>
        public ViewEventChallengeGachaRollData GetViewEventChallengeGachaRollData()
        {
            ViewEventChallengeGachaRollData data = Get<ViewEventChallengeGachaRollData>();
            return data;
        }

        public ViewEventChallengeVoteStartRequestedData GetViewEventChallengeVoteStartRequestedData()
        {
            ViewEventChallengeVoteStartRequestedData data = Get<ViewEventChallengeVoteStartRequestedData>();
            return data;
        }

        /// <summary>
        /// stepIndex is stored as given; nothing here ties it to an existing series step.
        /// </summary>
        public ViewEventDecorSeriesPurchaseRequestedData GetViewEventDecorSeriesPurchaseRequestedData(int stepIndex)
        {
            ViewEventDecorSeriesPurchaseRequestedData data = Get<ViewEventDecorSeriesPurchaseRequestedData>();
            data.stepIndex = stepIndex;
            return data;
        }

        /// <summary>
        /// The shop preview carries position and scale like the house preview request above, but no
        /// HouseType.
        /// </summary>
        public ViewEventDecorShopPreviewRequestedData GetViewEventDecorShopPreviewRequestedData(string decorTemplateId, Vector2 pos, Vector2 scale)
        {
            ViewEventDecorShopPreviewRequestedData data = Get<ViewEventDecorShopPreviewRequestedData>();
            data.decorTemplateId = decorTemplateId;
            data.pos = pos;
            data.scale = scale;
            return data;
        }

        public ViewEventDecorShopPurchaseConfirmedData GetViewEventDecorShopPurchaseConfirmedData(string decorTemplateId)
        {
            ViewEventDecorShopPurchaseConfirmedData data = Get<ViewEventDecorShopPurchaseConfirmedData>();
            data.decorTemplateId = decorTemplateId;
            return data;
        }

        /// <summary>
        /// texEncoded is kept as the string passed in; nothing here decodes, measures or validates
        /// it.
        /// </summary>
        public ViewEventHouseChallengeSubmitRequestedData GetViewEventHouseChallengeSubmitRequestedData(string challengeDefId, string texEncoded)
        {
            ViewEventHouseChallengeSubmitRequestedData data = Get<ViewEventHouseChallengeSubmitRequestedData>();
            data.challengeDefId = challengeDefId;
            data.texEncoded = texEncoded;
            return data;
        }

        public ViewEventHouseDecorCatalogUnlockRequestedData GetViewEventHouseDecorCatalogUnlockRequestedData(string decorTemplateId)
        {
            ViewEventHouseDecorCatalogUnlockRequestedData data = Get<ViewEventHouseDecorCatalogUnlockRequestedData>();
            data.decorTemplateId = decorTemplateId;
            return data;
        }

        /// <summary>
        /// Create requests carry a template id because no instance id exists yet; the move request
        /// below uses the instance id instead.
        /// </summary>
        public ViewEventHouseDecorInstanceCreateRequestedData GetViewEventHouseDecorInstanceCreateRequestedData(HouseType houseType, string templateId, Vector2 pos, Vector2 scale)
        {
            ViewEventHouseDecorInstanceCreateRequestedData data = Get<ViewEventHouseDecorInstanceCreateRequestedData>();
            data.houseType = houseType;
            data.templateId = templateId;
            data.pos = pos;
            data.scale = scale;
            return data;
        }

        /// <summary>
        /// Only the new position is sent, with no scale and no old position.
        /// </summary>
        public ViewEventHouseDecorInstanceMoveRequestedData GetViewEventHouseDecorInstanceMoveRequestedData(HouseType houseType, long decorInstanceId, Vector2 pos)
        {
            ViewEventHouseDecorInstanceMoveRequestedData data = Get<ViewEventHouseDecorInstanceMoveRequestedData>();
            data.houseType = houseType;
            data.decorInstanceId = decorInstanceId;
            data.pos = pos;
            return data;
        }

        /// <summary>
        /// Has the same fields as the decor create request, but fills the unit create payload.
        /// </summary>
        public ViewEventHouseUnitInstanceCreateRequestedData GetViewEventHouseUnitInstanceCreateRequestedData(HouseType houseType, string templateId, Vector2 pos, Vector2 scale)
        {
            ViewEventHouseUnitInstanceCreateRequestedData data = Get<ViewEventHouseUnitInstanceCreateRequestedData>();
            data.houseType = houseType;
            data.templateId = templateId;
            data.pos = pos;
            data.scale = scale;
            return data;
        }

        /// <summary>
        /// isFaceRight is stored in the same payload as the new position and the house unit
        /// instance id.
        /// </summary>
        public ViewEventHouseUnitMoveRequestedData GetViewEventHouseUnitMoveRequestedData(HouseType houseType, long houseUnitInstanceId, Vector2 pos, bool isFaceRight)
        {
            ViewEventHouseUnitMoveRequestedData data = Get<ViewEventHouseUnitMoveRequestedData>();
            data.houseType = houseType;
            data.houseUnitInstanceId = houseUnitInstanceId;
            data.pos = pos;
            data.isFaceRight = isFaceRight;
            return data;
        }

        /// <summary>
        /// Both categories are stored, and equal old and new values are not filtered out.
        /// </summary>
        public ViewEventHouseDisplayCategoryChangedData GetViewEventHouseDisplayCategoryChangedData(HouseCategory oldCategory, HouseCategory newCategory)
        {
            ViewEventHouseDisplayCategoryChangedData data = Get<ViewEventHouseDisplayCategoryChangedData>();
            data.oldCategory = oldCategory;
            data.newCategory = newCategory;
            return data;
        }

        /// <summary>
        /// Returned untouched from Get&lt;T&gt;, as is the decor series change payload below.
        /// </summary>
        public ModelEventAuxChallengeHouseUpdatedData GetModelEventAuxChallengeHouseUpdatedData()
        {
            return Get<ModelEventAuxChallengeHouseUpdatedData>();
        }

        public ModelEventAuxChallengeVoteSubmittedData GetModelEventAuxChallengeVoteSubmittedData(string eventId, string challengeDefId)
        {
            ModelEventAuxChallengeVoteSubmittedData data = Get<ModelEventAuxChallengeVoteSubmittedData>();
            data.eventId = eventId;
            data.challengeDefId = challengeDefId;
            return data;
        }

        public ModelEventDecorSeriesChangedData GetModelEventDecorSeriesChangedData()
        {
            return Get<ModelEventDecorSeriesChangedData>();
        }

        /// <summary>
        /// claimed is stored by reference, so adding to or clearing that list after the call
        /// changes what the payload holds.
        /// </summary>
        public ModelEventDecorSeriesPurchasedData GetModelEventDecorSeriesPurchasedData(List<LootResult> claimed)
        {
            ModelEventDecorSeriesPurchasedData data = Get<ModelEventDecorSeriesPurchasedData>();
            data.claimed = claimed;
            return data;
        }

        /// <summary>
        /// The unit and decor flip payloads take the same two values and differ only in type, so
        /// arguments meant for one factory fit the other just as well.
        /// </summary>
        public ModelEventHouseUnitFlippedData GetModelEventHouseUnitFlippedData(HouseType houseType, long instanceId)
        {
            ModelEventHouseUnitFlippedData data = Get<ModelEventHouseUnitFlippedData>();
            data.houseType = houseType;
            data.instanceId = instanceId;
            return data;
        }

        public ModelEventHouseDecorFlippedData GetModelEventHouseDecorFlippedData(HouseType houseType, long instanceId)
        {
            ModelEventHouseDecorFlippedData data = Get<ModelEventHouseDecorFlippedData>();
            data.houseType = houseType;
            data.instanceId = instanceId;
            return data;
        }

        /// <summary>
        /// Both this factory and the seen-updated one below carry just a decor template id.
        /// </summary>
        public ModelEventHouseWatchAdUnlockCountChangedData GetModelEventHouseWatchAdUnlockCountChangedData(string houseDecorTemplateId)
        {
            ModelEventHouseWatchAdUnlockCountChangedData data = Get<ModelEventHouseWatchAdUnlockCountChangedData>();
            data.houseDecorTemplateId = houseDecorTemplateId;
            return data;
        }

        public ModelEventHouseDecorSeenUpdatedData GetModelEventHouseDecorSeenUpdatedData(string houseDecorTemplateId)
        {
            ModelEventHouseDecorSeenUpdatedData data = Get<ModelEventHouseDecorSeenUpdatedData>();
            data.houseDecorTemplateId = houseDecorTemplateId;
            return data;
        }

        /// <summary>
        /// Both arrays are stored by reference. Passing the same array as old and new makes the two
        /// fields the same object.
        /// </summary>
        public ModelEventHouseOptionsChangedData GetModelEventHouseOptionsChangedData(string[] oldHouseOptions, string[] newHouseOptions)
        {
            ModelEventHouseOptionsChangedData data = Get<ModelEventHouseOptionsChangedData>();
            data.oldHouseOptions = oldHouseOptions;
            data.newHouseOptions = newHouseOptions;
            return data;
        }

        /// <summary>
        /// Stores the Unit and PlacementSettings as passed. The house enter and exit payloads
        /// differ from the other enter and exit payloads below by carrying a HouseType.
        /// </summary>
        public HouseModelEventUnitEnteredData GetHouseModelEventUnitEnteredData(HouseType houseType, Unit unit, PlacementSettings placementSettings)
        {
            HouseModelEventUnitEnteredData data = Get<HouseModelEventUnitEnteredData>();
            data.houseType = houseType;
            data.unit = unit;
            data.placementSettings = placementSettings;
            return data;
        }

        /// <summary>
        /// The exit payload records the house unit instance id alongside the Unit and the house.
        /// </summary>
        public HouseModelEventUnitExitedData GetHouseModelEventUnitExitedData(HouseType houseType, Unit unit, long houseUnitInstanceId)
        {
            HouseModelEventUnitExitedData data = Get<HouseModelEventUnitExitedData>();
            data.houseType = houseType;
            data.unit = unit;
            data.houseUnitInstanceId = houseUnitInstanceId;
            return data;
        }

        /// <summary>
        /// updateFrame is copied as given; the matching exit payload below keeps only the unit.
        /// </summary>
        public ModelEventUnitEnteredData GetModelEventUnitEnteredData(Unit unit, PlacementSettings placementSettings, int updateFrame)
        {
            ModelEventUnitEnteredData data = Get<ModelEventUnitEnteredData>();
            data.unit = unit;
            data.placementSettings = placementSettings;
            data.updateFrame = updateFrame;
            return data;
        }

        public ModelEventUnitExitedData GetModelEventUnitExitedData(Unit unit)
        {
            ModelEventUnitExitedData data = Get<ModelEventUnitExitedData>();
            data.unit = unit;
            return data;
        }
    }
}
