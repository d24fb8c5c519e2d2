using Miraren.BattlePop.GameStateManagement;
using Miraren.TravellersCafe.AI;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGameScene
    {
        /// <summary>
        /// The AI parts of live events, offers, local notifications, analytics and settings, each told of the model
        /// and view events it follows (view events after their AI handlers have run), and the store link they buy
        /// through.
        /// </summary>
        void AddEventsSubControllers()
        {
            // The scene's load state, which the tutorial monitor waits on, unless the scene has one already.
            if (GameStateManager.instance == null)
            {
                gameObject.AddComponent<GameStateManager>();
            }

            LiveEventAISubController liveEvents = new LiveEventAISubController();
            ai.AddSubController(liveEvents);
            game.ModelEventPetUnlocked += liveEvents.OnModelEventPetUnlocked;

            SpecialOffersAISubController specialOffers = new SpecialOffersAISubController();
            ai.AddSubController(specialOffers);
            game.ModelEventRoomUnlocked += specialOffers.OnModelEventRoomUnlocked;
            game.ModelEventDecorUnlocked += specialOffers.OnModelEventDecorUnlocked;
            game.ModelEventStaffUnlocked += specialOffers.OnModelEventStaffUnlocked;
            game.ModelEventSkinUnlocked += specialOffers.OnModelEventSkinUnlocked;
            game.ModelEventPetUnlocked += specialOffers.OnModelEventPetUnlocked;

            SkyLocalNotificationsSubController notifications = new SkyLocalNotificationsSubController();
            ai.AddSubController(notifications);
            game.ModelEventPlayStatsUpdated += notifications.OnModelEventPlayStatsUpdated;
            game.ModelEventResourceUpdated += notifications.OnModelEventResourceUpdated;
            game.ModelEventBarnItemUpdated += notifications.OnModelEventBarnItemUpdated;
            view.ViewEventSanctuaryMakerQueueItemRequested += notifications.OnPostViewEventSanctuaryMakerQueueItemRequested;
            view.ViewEventSanctuaryPotGrowItemRequested += notifications.OnPostViewEventSanctuaryPotGrowItemRequested;

            ai.AddSubController(new AnalyticsAISubController());
            ai.AddSubController(new SettingsAISubController());

            // The store link the offers buy through, confirming orders for this game.
            if (MetaManager.instance != null)
            {
                SkyStoreSubManager skyStore = MetaManager.instance.GetSubManager<SkyStoreSubManager>();
                if (skyStore == null)
                {
                    skyStore = MetaManager.instance.gameObject.AddComponent<SkyStoreSubManager>();
                }
                skyStore.Game = game;
            }
        }
    }
}
