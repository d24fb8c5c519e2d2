/*
 * Binds the quest overlay's scroller to the quest manager's list and keeps it current.
 * Initialization points the overlay at that list, refreshes the countdown and reloads the
 * scroller, and a new quest reruns the whole initialization. Progress and completion events go
 * only to the active cell showing the same quest type. The countdown is refreshed on the
 * four-frames-per-second tick.
 */
using System;
using EnhancedUI.EnhancedScroller;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public static class QuestOverlayController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, QuestOverlay overlay)
        {
            overlay.Quests = game.questManager.quests;
            UpdateTimer(game, overlay);
            // The overlay becomes the scroller's delegate only once; later reloads keep the
            // existing delegate.
            if (overlay.scroller.Delegate == null)
            {
                overlay.scroller.Delegate = overlay;
            }
            overlay.scroller.ReloadData();
        }

        public static void OnUnload(CoreGame game, CoreGameView gameView, QuestOverlay overlay)
        {
            // The scroller is unloaded and the list reference dropped; OnInitialize sets both up
            // again.
            overlay.scroller.Unload();
            overlay.Quests = null;
        }

        public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, QuestOverlay overlay, float deltaTime)
        {
            UpdateTimer(game, overlay);
        }

        public static void OnModelEventNewQuest(CoreGame game, CoreGameView gameView, QuestOverlay overlay, ModelEventNewQuestData eventData)
        {
            OnInitialize(game, gameView, overlay);
        }

        public static void OnModelEventQuestProgressed(CoreGame game, CoreGameView gameView, QuestOverlay overlay, ModelEventQuestProgressedData eventData)
        {
            // When the quest has no active cell, for example because it is scrolled out of view,
            // the event is dropped.
            QuestCellView cellViewByQuest = GetCellViewByQuest(overlay, eventData.quest);
            if (cellViewByQuest != null)
            {
                QuestCellViewController.OnModelEventQuestProgressed(game, gameView, cellViewByQuest, eventData.quest);
            }
        }

        public static void OnModelEventQuestCompleted(CoreGame game, CoreGameView gameView, QuestOverlay overlay, ModelEventQuestCompletedData eventData)
        {
            QuestCellView cellViewByQuest = GetCellViewByQuest(overlay, eventData.quest);
            if (cellViewByQuest != null)
            {
                QuestCellViewController.OnModelEventQuestCompleted(game, gameView, cellViewByQuest, eventData.quest);
            }
        }

        private static void UpdateTimer(CoreGame game, QuestOverlay overlay)
        {
            // A refresh time already in the past is clamped to zero, so the timer never shows a
            // negative span.
            TimeSpan timeSpan = game.GetQuestRefreshAt() - ServerTimeSubManager.serverTimeUtc;
            if (timeSpan < TimeSpan.Zero)
            {
                timeSpan = TimeSpan.Zero;
            }
            overlay.timerText.SetText(new StringParamLoc(ScriptLocalization.Quest.Timer, TimeUtil.GetTimeSpanString(timeSpan)));
        }

        /// <summary>
        /// Matches on questType rather than reference and takes the first match. Its list index is
        /// used as the scroller's cell index, and null entries are skipped.
        /// </summary>
        private static QuestCellView GetCellViewByQuest(QuestOverlay overlay, Quest quest)
        {
            if (quest == null)
            {
                return null;
            }
            if (overlay.Quests != null)
            {
                for (int i = 0; i < overlay.Quests.Count; i++)
                {
                    if (!(overlay.Quests[i] == null) && overlay.Quests[i].questType == quest.questType)
                    {
                        return overlay.scroller.GetActiveCellView(i) as QuestCellView;
                    }
                }
            }
            return null;
        }
    }
}
