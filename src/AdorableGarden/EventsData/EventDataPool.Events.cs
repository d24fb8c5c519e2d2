/*
 * Fills event payloads for pet progress, live-event and festival changes, the pet tower grid, and
 * a few view and controller signals. Each method gets an instance of its payload type from the
 * shared Get<T>, assigns each argument to the matching field and returns that same instance.
 * Fields are only written, never read or validated, so nulls, equal old and new values and
 * negative counts all pass through unchanged. Apart from the Get<T> call, no pool state is
 * touched, so these methods can be called in any order.
 */
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        /// <summary>
        /// Both values are stored as passed and no difference is kept. For XP rising from 40 to 65
        /// the payload holds oldValue 40 and newValue 65, and a receiver that wants the gain of 25
        /// has to subtract.
        /// </summary>
        public ModelEventPetXpUpdatedData GetModelEventPetXpUpdatedData(int oldValue, int newValue)
        {
            ModelEventPetXpUpdatedData data = Get<ModelEventPetXpUpdatedData>();
            data.oldValue = oldValue;
            data.newValue = newValue;
            return data;
        }

        /// <summary>
        /// Takes the arguments in the same old-then-new order as the XP factory; swapping them
        /// stores each value in the other field.
        /// </summary>
        public ModelEventPetLvlUpdatedData GetModelEventPetLvlUpdatedData(int oldValue, int newValue)
        {
            ModelEventPetLvlUpdatedData data = Get<ModelEventPetLvlUpdatedData>();
            data.oldValue = oldValue;
            data.newValue = newValue;
            return data;
        }

        /// <summary>
        /// The template id and both counts are stored without checks, so a call with oldCount 3 and
        /// newCount 3 still returns a filled payload.
        /// </summary>
        public ModelEventLTECardCountChangedData GetModelEventLTECardCountChangedData(string staffTemplateId, int oldCount, int newCount)
        {
            ModelEventLTECardCountChangedData data = Get<ModelEventLTECardCountChangedData>();
            data.staffTemplateId = staffTemplateId;
            data.oldCount = oldCount;
            data.newCount = newCount;
            return data;
        }

        public ModelEventLiveEventIdChangedData GetModelEventLiveEventIdChangedData(string oldEventId, string newEventId)
        {
            ModelEventLiveEventIdChangedData data = Get<ModelEventLiveEventIdChangedData>();
            data.oldEventId = oldEventId;
            data.newEventId = newEventId;
            return data;
        }

        /// <summary>
        /// Takes no arguments: the instance from Get&lt;T&gt; is returned untouched and carries
        /// only whatever state it already had.
        /// </summary>
        public ModelEventAuxRaceUpdatedData GetModelEventAuxRaceUpdatedData()
        {
            return Get<ModelEventAuxRaceUpdatedData>();
        }

        /// <summary>
        /// Progress is copied as given. Going from 9 to 10 stores prevProgress 9 and curProgress
        /// 10, and no cap or wrap is applied here.
        /// </summary>
        public ModelEventFeaturedLootBoxOpenedGuaranteedProgressData GetModelEventFeaturedLootBoxOpenedGuaranteedProgressData(int prevProgress, int curProgress)
        {
            ModelEventFeaturedLootBoxOpenedGuaranteedProgressData data = Get<ModelEventFeaturedLootBoxOpenedGuaranteedProgressData>();
            data.prevProgress = prevProgress;
            data.curProgress = curProgress;
            return data;
        }

        /// <summary>
        /// Vector2Int is a struct, so the coordinate is copied into Coord, and later changes to the
        /// caller's variable do not reach the payload.
        /// </summary>
        public ViewEventBoxClickedData GetViewEventBoxClickedData(Vector2Int coord)
        {
            ViewEventBoxClickedData data = Get<ViewEventBoxClickedData>();
            data.Coord = coord;
            return data;
        }

        public ViewEventAdsWatchedData GetViewEventAdsWatchedData()
        {
            return Get<ViewEventAdsWatchedData>();
        }

        public ViewEventExitBtnClickedData GetViewEventExitBtnClickedData()
        {
            return Get<ViewEventExitBtnClickedData>();
        }

        public ViewEventLineRevealedData GetViewEventLineRevealedData(Vector2Int pickedCoord)
        {
            ViewEventLineRevealedData data = Get<ViewEventLineRevealedData>();
            data.PickedCoord = pickedCoord;
            return data;
        }

        /// <summary>
        /// The coordinate is copied as a struct, while LineData receives the PetTowerGridLineData
        /// argument as passed, with no null check.
        /// </summary>
        public ModelEventLineRevealedData GetModelEventLineRevealedData(Vector2Int pickedCoord, PetTowerGridLineData lineData)
        {
            ModelEventLineRevealedData data = Get<ModelEventLineRevealedData>();
            data.PickedCoord = pickedCoord;
            data.LineData = lineData;
            return data;
        }

        public ModelEventCurrentLineUpdatedData GetModelEventCurrentLineUpdatedData(int lineId)
        {
            ModelEventCurrentLineUpdatedData data = Get<ModelEventCurrentLineUpdatedData>();
            data.LineId = lineId;
            return data;
        }

        public ControllerEventRequestTowerCloseData GetControllerEventRequestTowerCloseData()
        {
            return Get<ControllerEventRequestTowerCloseData>();
        }

        /// <summary>
        /// Stores only the flag. Nothing compares it with an earlier call, so the same value can be
        /// sent twice in a row.
        /// </summary>
        public ModelEventFestBearStateChangedData GetModelEventFestBearStateChangedData(bool isReadyToClaim)
        {
            ModelEventFestBearStateChangedData data = Get<ModelEventFestBearStateChangedData>();
            data.isReadyToClaim = isReadyToClaim;
            return data;
        }

        public ModelEventPetEventBearStateChangedData GetModelEventPetEventBearStateChangedData(bool isReadyToClaim)
        {
            ModelEventPetEventBearStateChangedData data = Get<ModelEventPetEventBearStateChangedData>();
            data.isReadyToClaim = isReadyToClaim;
            return data;
        }

        public ModelEventPetChoiceChangedData GetModelEventPetChoiceChangedData(Loot.SpecType choiceType)
        {
            ModelEventPetChoiceChangedData data = Get<ModelEventPetChoiceChangedData>();
            data.choiceType = choiceType;
            return data;
        }

        public ModelEventFestivalChangedData GetModelEventFestivalChangedData(string oldId, string newId)
        {
            ModelEventFestivalChangedData data = Get<ModelEventFestivalChangedData>();
            data.oldId = oldId;
            data.newId = newId;
            return data;
        }

        /// <summary>
        /// The IdleNum values are assigned directly and not compared, so a call where oldValue
        /// equals newValue still produces a payload, with specType stored next to the pair.
        /// </summary>
        public ModelFestivalAFKResourceChangedData GetModelFestivalAFKResourceChangedData(Loot.SpecType specType, IdleNum oldValue, IdleNum newValue)
        {
            ModelFestivalAFKResourceChangedData data = Get<ModelFestivalAFKResourceChangedData>();
            data.specType = specType;
            data.oldValue = oldValue;
            data.newValue = newValue;
            return data;
        }
    }
}
