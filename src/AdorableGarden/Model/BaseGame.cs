using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's state shared by every game scene (garden, house, yard, avatar): stats, meta
    /// resources and perks, idle stats.
    /// </summary>
    public partial class BaseGame
    {
        public PlayerStatsManager playerStatsManager = new PlayerStatsManager();
        public IdleStatsManager idleStatsManager = new IdleStatsManager();
        public ResourceManager metaResourceManager = new ResourceManager();
        public PerksManager metaPerksManager = new PerksManager();
        public AvatarManager avatarManager = new AvatarManager();
        public StoryManager storyManager = new StoryManager();
        public LiveEventManager liveEventManager = new LiveEventManager();
        public FestivalManager festivalManager = new FestivalManager();
        public MergeEventManager mergeEventManager = new MergeEventManager();
        public PetManager petManager = new PetManager();
        public PetEventManager petEventManager = new PetEventManager();
        public AuxRaceManager auxRaceManager = new AuxRaceManager();
        public StoreManager storeManager = new StoreManager();
        public RandomUtil.Generator rng = new RandomUtil.Generator(Environment.TickCount);

        public Action<ModelEventResourceUpdatedData> ModelEventResourceUpdated;
        public Action<ModelEventHeartLvlUpData> ModelEventHeartLvlUp;
        public Action<ModelEventPerkStatusChangedData> ModelEventPerkStatusChanged;
        public Action<ModelEventPlayerStatUpdatedData> ModelEventPlayerStatUpdated;
        public Action<ModelEventLiveEventIdChangedData> ModelEventLiveEventIdChanged;
        public Action<ModelEventAuxRaceUpdatedData> ModelEventAuxRaceUpdated;
        public Action<ModelEventFeaturedLootBoxOpenedGuaranteedProgressData> ModelEventFeaturedLootBoxOpenedGuaranteedProgress;
        public Action<ModelEventFestBearStateChangedData> ModelEventFestBearStateChanged;
        public Action<ModelEventPetEventBearStateChangedData> ModelEventPetEventBearStateChanged;
        public Action<ModelEventPetChoiceChangedData> ModelEventPetChoiceChanged;
        public Action<ModelEventFestivalChangedData> ModelEventFestivalChanged;
        public Action<ModelEventMergeCreateItemData> ModelEventMergeCreateItem;
        public Action<ModelEventMergeSpawnItemData> ModelEventMergeSpawnItem;
        public Action<ModelEventMergeDeleteItemData> ModelEventMergeDeleteItem;
        public Action<ModelEventMergeMoveItemData> ModelEventMergeMoveItem;
        public Action<ModelEventMergeItemStatusChangedData> ModelEventMergeItemStatusChanged;
        public Action<ModelEventMergeGenCdRefreshedData> ModelEventMergeGenCdRefreshed;
        public Action<ModelEventMergeBoardLootGainData> ModelEventMergeBoardLootGain;
        public Action<ModelEventMergeOrderCompleteData> ModelEventMergeOrderComplete;
        public Action<ModelEventMergeOrderDetailChangedData> ModelEventMergeOrderDetailChanged;
        public Action<ModelEventMergeOrderSortingChangedData> ModelEventMergeOrderSortingChanged;
        public Action<ModelEventMergeOrdersUpdatedData> ModelEventMergeOrdersUpdated;
        public Action<ModelEventMergeEventIdChangedData> ModelEventMergeEventIdChanged;
        public Action<ModelFestivalAFKResourceChangedData> ModelFestivalAFKResourceChanged;

        /// <summary>
        /// The manager holding a resource kind, or null for a kind that is not a held resource.
        /// </summary>
        public virtual ResourceManager GetResourceManager(SpecType specType)
        {
            if (specType > SpecType.META_CURRENCY_FIRST && specType < SpecType.META_CURRENCY_LAST)
            {
                return metaResourceManager;
            }
            if (specType.IsMergeResource() || specType.IsMergeCurrency())
            {
                return mergeEventManager.resourceManager;
            }
            if (specType.IsFestivalResource())
            {
                return festivalManager.resourceManager;
            }
            return null;
        }

        /// <summary>
        /// The unit with that instance id, or null; a scene without units has none.
        /// </summary>
        public virtual Unit GetUnit(long instanceId)
        {
            return null;
        }

        /// <summary>
        /// The instance id of a unit of that template, or -1; a scene without units has none.
        /// </summary>
        public virtual long GetUnitIdByTemplateId(string templateId)
        {
            return -1L;
        }

        public virtual UnitsManager GetUnitsManager()
        {
            return null;
        }

        /// <summary>
        /// A unit's walking speed in world units a second: its base speed stat.
        /// </summary>
        public virtual float GetMoveSpeed(Unit unit)
        {
            return (float)(double)unit.movespeed.GetValue();
        }

        public IdleNum GetResourceCount(SpecType specType)
        {
            return GetResourceManager(specType)?.Get(specType) ?? IdleNum.zero;
        }

        /// <summary>
        /// Sets a player stat and reports the change (numeric stats only).
        /// </summary>
        public void SetPlayerStat<T>(PlayerStat stat, T value)
        {
            double oldValue = playerStatsManager.GetPlayerStat(stat, 0.0);
            playerStatsManager.SetPlayerStat(stat, value);
            ModelEventPlayerStatUpdated?.Invoke(new ModelEventPlayerStatUpdatedData { playerStat = stat, oldValue = oldValue, newValue = Convert.ToDouble(value) });
        }

        public void ModifyPlayerStatInt(PlayerStat stat, int delta)
        {
            SetPlayerStat(stat, playerStatsManager.GetPlayerStat(stat, 0) + delta);
        }

        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData)
        {
            ModelEventResourceUpdated?.Invoke(eventData);
        }

        public DailyStreakManager dailyStreakManager = new DailyStreakManager();
        /// <summary>
        /// A new player has no name and one name change, which the name guide asks to spend.
        /// </summary>
        public NameManager auxNameManager = new NameManager { nameChangeCredits = 1 };
        public GuideManager guideManager = new GuideManager();

        /// <summary>
        /// Notes race points earned, to be sent to the leaderboard server.
        /// </summary>
        public virtual void AddNewRaceEntry(int pts, int mainChap, int subChap, int floorIndex, int floorLvl)
        {
            liveEventManager.AddNewRaceEntry(pts, mainChap, subChap, floorIndex, floorLvl);
        }

        /// <summary>
        /// Drops the race point entries the server has counted.
        /// </summary>
        public virtual void RemoveJournalEntries(ulong[] uids)
        {
            liveEventManager.RemoveJournalEntries(uids);
        }
    }
}
