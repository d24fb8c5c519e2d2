/*
 * Maps each live event type to a controller subclass and hands out one lazily created controller
 * per type. GetActiveLiveEventController reads the currently active event definition and passes
 * its type to GetLiveEventController. That method creates the controller by reflection on first
 * request and caches it in a static dictionary, so later calls for the same type return the same
 * instance. Subclasses supply the supported event type and HUD icon prefab, and may override the
 * offer and guaranteed-reward hooks, whose base versions return fixed defaults.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Instances come from GetLiveEventController, which keeps one per event type; the protected
    /// constructor leaves construction to subclasses and the reflection call below.
    /// </summary>
    public abstract class LiveEventController
    {
        // ==========================================================
        // ==========================================================
        // ==========================================================
        // Constants
        public const int KEY_COST_GUARANTEED_CHEST = 10;

        //Static attributes
        private static Dictionary<LiveEventType, LiveEventController> controllers = new Dictionary<LiveEventType, LiveEventController>();

        // ==========================================================
        private static Dictionary<LiveEventType, Type> eventTypeToControllerType = new Dictionary<LiveEventType, Type>()
        {
            {LiveEventType.RACE_PUBLICSERVICE,  typeof(RacePublicServiceLiveEventController)},
            {LiveEventType.RACE_MERMAID,        typeof(RaceMermaidLiveEventController)},
            {LiveEventType.RACE_ALICE,          typeof(RaceAliceLiveEventController)},
            {LiveEventType.RACE_MAGICGIRL,      typeof(RaceMagicGirlLiveEventController)},
            {LiveEventType.RACE_MASQUERADE,     typeof(RaceMasqueradeLiveEventController)},
            {LiveEventType.RACE_WEDDING,        typeof(RaceWeddingLiveEventController)},
            {LiveEventType.RACE_FAIRY,          typeof(RaceFairyLiveEventController)},
            {LiveEventType.RACE_FANTASY,        typeof(RaceFantasyLiveEventController)},
            {LiveEventType.RACE_KPOP,           typeof(RaceKpopLiveEventController)},
            {LiveEventType.RACE_PUNK,           typeof(RacePunkLiveEventController)},
            {LiveEventType.RACE_SCHOOL,         typeof(RaceSchoolLiveEventController)},
            {LiveEventType.RACE_BEAUTYBEAST,    typeof(RaceBeautyBeastLiveEventController)},
            {LiveEventType.RACE_JAPANOLD,       typeof(RaceJapanOldLiveEventController)},
            {LiveEventType.RACE_SHERLOCK,       typeof(RaceSherlockLiveEventController)},
            {LiveEventType.RACE_THIRTIES,       typeof(RaceThirtiesLiveEventController)},
            {LiveEventType.RACE_ANGEL,          typeof(RaceAngelLiveEventController)},
            {LiveEventType.RACE_TRAIN,          typeof(RaceTrainLiveEventController)},
            {LiveEventType.RACE_CIRCUS,         typeof(RaceCircusLiveEventController)},
            {LiveEventType.RACE_DEMON,          typeof(RaceDemonLiveEventController)},
            {LiveEventType.RACE_DRAGONFOX,      typeof(RaceDragonFoxLiveEventController)},
            {LiveEventType.RACE_EGYPT,          typeof(RaceEgyptLiveEventController)},
            {LiveEventType.RACE_GOTH,           typeof(RaceGothLiveEventController)},
            {LiveEventType.RACE_NYMPH,          typeof(RaceNymphLiveEventController)},
            {LiveEventType.RACE_PASTELGOTH,     typeof(RacePastelGothLiveEventController)},
            { LiveEventType.RACE_PROMENADE,     typeof(RacePromenadeLiveEventController) },
            { LiveEventType.RACE_PIRATE,        typeof(RacePirateLiveEventController) },
        };

        // ==========================================================
        // ==========================================================
        // ==========================================================
        // Constructors
        protected LiveEventController(){}

        // ==========================================================
        // Public methods
        public abstract LiveEventType GetSupportedLiveEvent();

        //If the event has a HUD, thiis returns the HUD-supporting component
        public abstract SkyAssetPrefab GetHudIconPrefab();

        // ==========================================================
        public static LiveEventController GetActiveLiveEventController()
        {
            // When no event is active, this returns null instead of throwing, so callers must
            // check the result for null before using it.
            LiveEventDef activeEvent = LiveEventDef.GetActive();
            if (activeEvent == null) { return null; }

            // An active event whose type has no entry in eventTypeToControllerType makes
            // GetLiveEventController throw a UnityException.
            return GetLiveEventController(activeEvent.eventType);
        }

        // ==========================================================
        public static LiveEventController GetLiveEventController(LiveEventType eventType)
        {
            // If a matching controller isn't found, start it
            if (controllers.ContainsKey(eventType) == false)
            {
                // Only types listed in the static map can be created. Any other type throws here,
                // before anything is cached, so a repeated call with the same type throws again.
                if (eventTypeToControllerType.ContainsKey(eventType) == false) 
                {
                    throw new UnityException("[LiveEventController].GetActiveLiveEventController Unsupported Type: " + eventType.ToString());
                }
                // Activator.CreateInstance needs a public parameterless constructor on the mapped
                // subclass; without one it throws and nothing is added to the cache. Supporting a
                // new event means adding its type and subclass to the map above.
                LiveEventController tempController = (LiveEventController)Activator.CreateInstance(eventTypeToControllerType[eventType]);
                // Caching here makes each controller a single shared instance per type for as long
                // as the static dictionary lives. Any state a subclass keeps in fields therefore
                // carries over between calls.
                controllers.Add(eventType, tempController);
            }           

            if (controllers.ContainsKey(eventType) == false)
            {
                throw new UnityException("[LiveEventController].GetActiveLiveEventController Unsupported Type: " + eventType.ToString());
            }

            return controllers[eventType];
        }

        // ==========================================================
        public virtual SkySpecialOfferSetBase[] GenerateEventLimitedOffers(GardenLogicContext context)
        {
            // The base controller offers no event-limited offers and returns null rather than an
            // empty array, so callers must null-check. Subclasses override this to build offers
            // from the context.
            return null;
        }

        // ==========================================================
        public virtual int GetFeaturedGuaranteedRewardsReqBoxes(BaseGame game)
        {
            // The base returns -1 whatever the game state. Subclasses override this to supply
            // their own box count.
            return -1;
        }

        // ==========================================================
        public virtual LootChest GetFeaturedGuaranteedReward(BaseGame game)
        {
            // The default featured reward is built by ChestOutfitLootKeyGuaranteed with
            // KEY_COST_GUARANTEED_CHEST, which is 10. A new chest is created on each call, and
            // subclasses can override this to feature a different chest.
            return LootChest.ChestOutfitLootKeyGuaranteed(KEY_COST_GUARANTEED_CHEST);
        }
    }
}
