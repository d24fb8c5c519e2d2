/*
 * Drives the race event screen. Initialize fills the title, both avatar panels, featured outfits,
 * featured lootbox, perk bonus scroller, countdown and leaderboard, then stores the player's rank.
 * Model events refresh only the parts they affect: outfit cards and avatars when an outfit is
 * equipped, and the leaderboard on race or journal updates. InitializeLeaderboard is shared by
 * Initialize and both update handlers. It may apply a client-side score prediction before passing
 * entries to the scroller, and it places the player's own entry in a fixed cell. OnUpdateFourFPS
 * recomputes the countdown from the active live event.
 */
using System;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren;
using Miraren.Util;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIRaceEventViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UIRaceEventView raceView, string eventId, dbLeaderboardEntry<Avatar>[] leaderboardEntries)
        {
            AuxRaceManager raceManager = game.auxRaceManager;
            // When the race manager is missing or not ready, nothing on the screen is set up,
            // including the timer and leaderboard.
            if (raceManager == null || !raceManager.isReady)
                return;

            // The controller is looked up by the event's type; the as cast gives null if that
            // controller is not a race controller, and the next line would then throw.
            RaceLiveEventController raceController = LiveEventController.GetLiveEventController(LiveEventDef.GetById(eventId).eventType) as RaceLiveEventController;
            string featuredLootboxId = raceController.GetFeaturedLootboxId();

            raceView.titleText.SetText(raceController.GetEventName(), true);
            raceView.avatarInfo1.Initialize(game, gameView, "AvatarYouUnitTemplate");
            raceView.avatarInfo2.Initialize(game, gameView, "AvatarPartnerUnitTemplate");
            InitializeFeaturedOutfits(game, gameView, raceView, featuredLootboxId);
            raceView.featuredBoxInfo.Initialize(game, gameView, LootChest.ChestLootbox(featuredLootboxId, 1));
            raceView.bonusScroller.Initialize(game, gameView, eventId, true, false);
            // The timer follows whichever live event is currently active, and that event need not
            // be eventId.
            LiveEventDef activeRaceDef = LiveEventDef.GetActive();
            UpdateTimer(game, gameView, raceView, activeRaceDef);
            InitializeLeaderboard(game, gameView, raceView, eventId, leaderboardEntries);
            // The rank is stored as lastSeenRaceRank each time the screen is initialized, after
            // the leaderboard has been set up.
            string playerId = game.GetPlayerId();
            int rank = RaceGardenAISubControllerExt.GetPlayerRank(game, playerId);
            game.liveEventManager.lastSeenRaceRank = rank;
        }

        public static void OnOpen(BaseGame game, BaseGameView gameView, UIRaceEventView raceView)
        {
            // Marks in the live event manager that the event screen has been opened.
            game.liveEventManager.wasEventOpened = true;
        }

        public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, UIRaceEventView raceView)
        {
            LiveEventDef activeRaceDef = LiveEventDef.GetActive();
            // Re-reads the active event on every tick, so the timer hides itself once that event
            // ends or when no event is active.
            UpdateTimer(game, gameView, raceView, activeRaceDef);
        }

        public static void OnCustomizeButtonClick(BaseGame game, BaseGameView gameView, UIRaceEventView raceView)
        {
            GearHudButtonExt.OpenCustomizeView(game, gameView);
        }

        public static void OnStoreButtonClick(BaseGame game, BaseGameView gameView, UIRaceEventView raceView)
        {
            ViewStoreUtil.OpenStoreView(game, gameView, SkySpecialOfferType.RaceEventCandyPop);
        }

        public static void OnModelEventOutfitEquipped(BaseGame game, BaseGameView gameView, UIRaceEventView raceView, ModelEventOutfitEquippedData eventData)
        {
            // Only cards showing the newly equipped outfit or the one it replaced are refreshed,
            // so both cards' equipped badges change.
            UIRaceFeaturedOutfitView[] views = raceView.featuredOutfitsPool.GetActiveObjects<UIRaceFeaturedOutfitView>().ToArray();
            foreach (UIRaceFeaturedOutfitView view in views)
            {
                if (eventData.newOutfitId == view.OutfitId || eventData.oldOutfitId == view.OutfitId)
                {
                    view.Refresh(game, gameView);
                }
            }

            raceView.bonusScroller.Initialize(game, gameView, raceView.EventId, false, true);

            // Avatar index 0 refreshes the player's panel; any other index refreshes the partner
            // panel.
            if (eventData.avatarIndex == 0)
            {
                raceView.avatarInfo1.Initialize(game, gameView, "AvatarYouUnitTemplate");
            }
            else
            {
                raceView.avatarInfo2.Initialize(game, gameView, "AvatarPartnerUnitTemplate");
            }
        }

        public static void OnModelEventAuxRaceUpdated(BaseGame game, BaseGameView gameView, UIRaceEventView raceView, ModelEventAuxRaceUpdatedData eventData)
        {
            // With no active event the left side is null, which never equals a set EventId. The
            // leaderboard is rebuilt only when this view shows the active event.
            if (LiveEventDef.GetActive()?.id == raceView.EventId)
            {
                dbLeaderboardEntry<Avatar>[] leaderboardEntries = game.auxRaceManager?.leaderboardEntries;
                InitializeLeaderboard(game, gameView, raceView, raceView.EventId, leaderboardEntries);
            }
        }

        public static void OnModelEventRaceJournalUpdated(BaseGame game, BaseGameView gameView, UIRaceEventView raceView, ModelEventRaceJournalUpdatedData eventData)
        {
            // Requires the journal's event, the view's event and the manager's current event to
            // all match before rebuilding.
            if (raceView.EventId == eventData.eventId && raceView.EventId == game.liveEventManager.eventId)
            {
                dbLeaderboardEntry<Avatar>[] leaderboardEntries = game.auxRaceManager?.leaderboardEntries;
                InitializeLeaderboard(game, gameView, raceView, raceView.EventId, leaderboardEntries);
            }
        }

        private static void InitializeFeaturedOutfits(BaseGame game, BaseGameView gameView, UIRaceEventView raceView, string lootboxId)
        {
            // Cards are released first, so when the lootbox template is missing the outfit row
            // stays empty instead of showing stale cards.
            raceView.featuredOutfitsPool.ReleaseAll();

            LootboxTemplate lootboxTemplate = LootboxTemplate.GetLootboxTemplateById(lootboxId);
            if (lootboxTemplate == null)
                return;

            foreach (string outfitId in lootboxTemplate.featuredIds)
            {
                UIRaceFeaturedOutfitView outfitView = raceView.featuredOutfitsPool.Get<UIRaceFeaturedOutfitView>();
                outfitView.Initialize(game, gameView, outfitId);
            }
        }

        private static void InitializeLeaderboard(BaseGame game, BaseGameView gameView, UIRaceEventView raceView, string eventId, dbLeaderboardEntry<Avatar>[] leaderboardEntries)
        {
            dbLeaderboardEntry<Avatar>[] targetEntries = leaderboardEntries;

            string playerId = game.GetPlayerId();
            // Only for the event the manager tracks: the locally pending points delta goes into
            // the manager's score prediction, and the manager's entries replace the ones passed
            // in. For any other event, the passed entries are shown unchanged.
            if (game.liveEventManager.eventId == eventId)
            {
                int racePtsDelta = game.liveEventManager.GetRacePtsDelta();
                game.auxRaceManager.ClientPredictLeaderboardScores(playerId, racePtsDelta);
                targetEntries = game.auxRaceManager.leaderboardEntries;
            }
            raceView.leaderboardScroller.Initialize(game, gameView, eventId, targetEntries, false, false);

            // update our own cell in a fixed position
            if (raceView.selfLeaderboardCell != null)
            {
                // The fixed self cell is hidden when there are no entries.
                if (targetEntries == null || targetEntries.Length == 0)
                {
                    raceView.selfLeaderboardCell.gameObject.SetActive(false);
                }
                else
                {
                    bool foundSelfEntry = false;
                    // With an empty player id the search is skipped and the self cell stays
                    // hidden.
                    if (!String.IsNullOrEmpty(playerId))
                    {
                        for (int index = 0; index < targetEntries.Length; index++)
                        {
                            dbLeaderboardEntry<Avatar> entry = targetEntries[index];
                            if (playerId == entry.pid)
                            {
                                foundSelfEntry = true;
                                // DataIndex is set before Initialize because the cell reads its
                                // rank from DataIndex. For example, the entry at index 4 shows
                                // rank 5 with the rewards for rank index 4.
                                raceView.selfLeaderboardCell.DataIndex = index;
                                raceView.selfLeaderboardCell.Initialize(game, gameView, eventId, entry);
                                break;
                            }
                        }
                    }

                    raceView.selfLeaderboardCell.gameObject.SetActive(foundSelfEntry);
                }
            }
        }

        private static void UpdateTimer(BaseGame game, BaseGameView gameView, UIRaceEventView raceView, LiveEventDef raceDef)
        {
            long serverTimeNowUnixSecond = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            // The panel hides once endAt is earlier than server time; at exactly endAt it stays
            // visible with a zero span.
            if (raceDef == null || raceDef.endAt < serverTimeNowUnixSecond)
            {
                raceView.timerPanel.SetActive(false);
            }
            else
            {
                raceView.timerPanel.SetActive(true);

                // For example, an endAt 125 seconds after now gives a span of 2 minutes 5 seconds,
                // which is passed to the MMSS formatter.
                long unixTimeNowDiff = raceDef.endAt - serverTimeNowUnixSecond;
                TimeSpan timeSpan = TimeSpan.FromSeconds(unixTimeNowDiff);
                raceView.timerText.SetText(TimeUtil.GetTimeSpanString(timeSpan, TimeUtil.TimeSpanFormat.MMSS), true);
            }
        }
    }
}
