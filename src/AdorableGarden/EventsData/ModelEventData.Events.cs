/*
 * Plain payload classes for pet progress, limited-time cards, live events, the pet tower grid and
 * festivals; each has only public fields that a sender fills and handlers read. Several pair an
 * old and new value so a handler can act on the change itself, e.g. oldValue 3 and newValue 5 for
 * a rise of two. The classes with no fields signal by their type alone.
 */
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventPetXpUpdatedData : EventData
    {
        public int oldValue;
        public int newValue;
    }

    public class ModelEventPetLvlUpdatedData : EventData
    {
        public int oldValue;
        public int newValue;
    }

    public class ModelEventLTECardCountChangedData : EventData
    {
        public string staffTemplateId;
        public int oldCount;
        public int newCount;
    }

    public class ModelEventLiveEventIdChangedData : EventData
    {
        public string oldEventId;
        public string newEventId;
    }

    public class ModelEventAuxRaceUpdatedData : EventData
    {
    }

    public class ModelEventFeaturedLootBoxOpenedGuaranteedProgressData : EventData
    {
        public int prevProgress;
        public int curProgress;
    }

    public class ViewEventBoxClickedData : EventData
    {
        public Vector2Int Coord;
    }

    public class ViewEventAdsWatchedData : EventData
    {
    }

    public class ViewEventExitBtnClickedData : EventData
    {
    }

    public class ViewEventLineRevealedData : EventData
    {
        public Vector2Int PickedCoord;
    }

    /// <summary>
    /// Repeats the PickedCoord field of ViewEventLineRevealedData and adds LineData for that line.
    /// </summary>
    public class ModelEventLineRevealedData : EventData
    {
        public Vector2Int PickedCoord;
        public PetTowerGridLineData LineData;
    }

    public class ModelEventCurrentLineUpdatedData : EventData
    {
        public int LineId;
    }

    public class ControllerEventRequestTowerCloseData : EventData
    {
    }

    public class ModelEventFestBearStateChangedData : EventData
    {
        public bool isReadyToClaim;
    }

    public class ModelEventPetEventBearStateChangedData : EventData
    {
        public bool isReadyToClaim;
    }

    public class ModelEventPetChoiceChangedData : EventData
    {
        public Loot.SpecType choiceType;
    }

    public class ModelEventFestivalChangedData : EventData
    {
        public string oldId;
        public string newId;
    }

    /// <summary>
    /// specType names the resource that the old and new IdleNum values belong to.
    /// </summary>
    public class ModelFestivalAFKResourceChangedData : EventData
    {
        public Loot.SpecType specType;
        public IdleNum oldValue;
        public IdleNum newValue;
    }
}
