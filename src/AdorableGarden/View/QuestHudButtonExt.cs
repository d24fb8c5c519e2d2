/*
 * Keeps the HUD quest button in step with the quest manager. With no quest it becomes a prestige
 * prompt or is hidden; with a quest it shows either progress or a completed state. OnInitialize
 * builds the whole state and is rerun on new quests and on some progress changes, while smaller
 * updates only touch the bar and counter. A row of animated bars, one per quest needed before
 * prestige, shows how many quests are done. A click either opens the rewards view, claims the
 * reward, or opens the prestige view.
 */
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.View;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class QuestHudButtonExt
    {
        // Animator bool param names
        private const string ParamName_BarMidFilled = "IsFilled";

        /// <summary>
        /// Each branch sets every panel it relies on, since the same method is rerun to switch
        /// between states.
        /// </summary>
        public static void OnInitialize(GardenGame game, GardenGameView gameView, QuestHudButton questButton)
        {
            Model.Quest quest = game.questManager.quest;
            if (quest == null)
            {
                if (game.IsCanPrestige())
                {
                    questButton.mainPanel.SetActive(true);
                    questButton.inProgressPanel.SetActive(false);
                    questButton.completedPanel.SetActive(false);
                    questButton.prestigePanel.SetActive(true);

                    ChapterTemplate chapterTemplate = ChapterTemplate.GetChapterByIndex(game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ChapterIndex));
                    // On the last subchapter prestige means moving to a new chapter; otherwise it
                    // means renovating.
                    if (game.GetCurrentSubChapter() == (chapterTemplate.GetNumSubChaps() - 1))
                    {
                        questButton.prestigeText.SetText(I2.Loc.ScriptLocalization.Prestige.MoveTitle);
                    }
                    else
                    {
                        questButton.prestigeText.SetText(I2.Loc.ScriptLocalization.Prestige.RenovateTitle);
                    }

                    questButton.prestigeRewardsPool.ReleaseAll();
                    LootChest[] rewards = game.GetPrestigeRewards();
                    for (int i = 0; i < rewards.Length; i++)
                    {
                        UIChestInfo chestInfo = questButton.prestigeRewardsPool.Get<UIChestInfo>();
                        chestInfo.Initialize(game, gameView, rewards[i]);
                    }
                }
                else
                {
                    questButton.mainPanel.SetActive(false);
                }
                
                return;
            }

            questButton.mainPanel.SetActive(true);
            questButton.prestigePanel.SetActive(false);

            if (quest.curProgress >= quest.tgtProgress)
            {
                // Quest completed
                questButton.inProgressPanel.SetActive(false);
                questButton.completedPanel.SetActive(true);

                // Completed reward info
                questButton.completedRewardInfo.Initialize(game, gameView, quest.rewardChoice?.rewards[0]);
            }
            else
            {
                // Quest in progress
                questButton.inProgressPanel.SetActive(true);
                questButton.completedPanel.SetActive(false);

                // Description
                questButton.descText.SetText(quest.GetDescription());

                // Reward
                questButton.rewardInfo.Initialize(game, gameView, quest.rewardChoice?.rewards[0]);

                // Icon
                questButton.iconRndr.SetAndUpdateSprite(quest.GetIconSprite());

                // Progress text
                questButton.maxProgressText.SetText(quest.tgtProgress.ToString());

                // Slider
                questButton.progressBar.UpdateMaxValue(1f);

                UpdateQuestProgress(questButton, quest.curProgress, quest.tgtProgress);
            }
        }

        /// <summary>
        /// Builds the quest-count bars: one first bar, one last bar and dropLvl - 2 middle bars, so
        /// dropLvl bars in all.
        /// </summary>
        public static void OnPostInitialize(GardenGame game, GardenGameView gameView, QuestHudButton questButton)
        {
            Model.Quest quest = game.questManager.quest;

            if (quest != null)
            {
                // The panel is switched on before the bars are updated and then set to match the
                // quest's completion below.
                questButton.inProgressPanel.SetActive(true);

                int numMidBars = (int)game.GetPretigeRequirement().dropLvl - 2;
                // Keeping animator state lets the filled flags survive the panel being hidden and
                // shown again.
                questButton.numQuestBarFirst.keepAnimatorStateOnDisable = true;
                questButton.numQuestBarLast.keepAnimatorStateOnDisable = true;
                // The middle-bar pool only grows here; extra bars already in use are kept.
                if (questButton.numQuestBarMidPool.inUseCount < numMidBars)
                {
                    int numNeeded = numMidBars - questButton.numQuestBarMidPool.inUseCount;
                    for (int i = 0; i < numNeeded; i++)
                    {
                        Animator animator = questButton.numQuestBarMidPool.Get<Animator>();
                        animator.keepAnimatorStateOnDisable = true;
                    }
                }

                UpdateNumQuestProgress(game, questButton);

                // Backup: If the quest is already at target, hide the in-progress panel
                bool questCompleted = quest.curProgress >= quest.tgtProgress;
                questButton.inProgressPanel.SetActive(!questCompleted);
            }
        }

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, QuestHudButton questButton)
        {
            if (game.questManager.quest != null)
            {
                Model.Quest quest = game.questManager.quest;
                bool completed = game.questManager.quest.curProgress >= game.questManager.quest.tgtProgress;
                // A null reward choice makes the comparison false, so such a quest is claimed
                // directly once complete. The rewards view opens whenever there is more than one
                // reward to choose from, or the quest is not yet done.
                if (quest.rewardChoice?.GetRewardCount() > 1 ||
                    !completed)
                {
                    // Show quest rewards view
                    //  Player can either view rewards or finish if completed
                    SkyAssetPrefab prefab = new SkyAssetPrefab(AssetLoadType.FromBundle, "gardengame/quests/prefabs", "QuestRewardsView");
                    OverlaySubView overlaySubview = MetaManager.instance.view.GetSubView<OverlaySubView>();
                    QuestRewardsView rewardView = overlaySubview.Create<QuestRewardsView>(prefab);
                    rewardView.Initialize(game, gameView, quest);
                    overlaySubview.Open(rewardView);
                }
                else
                {
                    // Claim quest rewards
                    //  Default to showing the rewards, as quest cannot be completed if player has no available bag capacity
                    if (gameView.ViewEventQuestClaim != null)
                    {
                        // Choice index 0 is claimed when there is no choice to make.
                        gameView.ViewEventQuestClaim(EventDataPool.instance.GetViewEventQuestClaimData(0));
                    }
                }

                return;
            }

            OpenPrestigeView(game, gameView, questButton);
        }

        public static void OnModelEventQuestNew(GardenGame game, GardenGameView gameView, QuestHudButton questButton, ModelEventQuestNewData eventData)
        {
            OnInitialize(game, gameView, questButton);
        }

        /// <summary>
        /// Progress crossing the target rebuilds the button into its completed state, and later
        /// updates past the target are ignored. A drop in progress below the target rebuilds it as
        /// well before the bar is updated; e.g. old 100, new 20, target 100 rebuilds and then shows
        /// 20.
        /// </summary>
        public static void OnModelEventQuestProgressUpdated(GardenGame game, GardenGameView gameView, QuestHudButton questButton, ModelEventQuestProgressUpdatedData eventData)
        {
            Model.Quest quest = game.questManager.quest;

            if (eventData.newProgress >= quest.tgtProgress)
            {
                if (eventData.oldProgress < quest.tgtProgress)
                {
                    // Reinitialize to default to "complete" state
                    OnInitialize(game, gameView, questButton);
                }

                return;
            }
            else
            {
                if (eventData.oldProgress > eventData.newProgress)
                {
                    OnInitialize(game, gameView, questButton);
                }

                UpdateQuestProgress(questButton, eventData.newProgress, quest.tgtProgress);
            }
        }

        public static void OnModelEventQuestCompleted(GardenGame game, GardenGameView gameView, QuestHudButton questButton, ModelEventQuestCompletedData eventData)
        {

        }

        public static void OnModelEventNumQuestCompletedUpdated(GardenGame game, GardenGameView gameView, QuestHudButton questButton, ModelEventNumQuestCompletedUpdatedData eventData)
        {
            UpdateNumQuestProgress(game, questButton);
        }

        private static void UpdateQuestProgress(QuestHudButton questButton, IdleNum curProgress, IdleNum tgtProgress)
        {
            // Progress UI slider
            float progressPerc = (float)(curProgress / tgtProgress);
            questButton.progressBar.UpdateValue(progressPerc);

            // Progress text
            IdleNum textDisplayCurProgress = curProgress;
            // The counter never shows more than the target, e.g. 150 of 100 reads 100.
            if (curProgress > tgtProgress)
            {
                textDisplayCurProgress = tgtProgress;
            }
            questButton.curProgressText.SetText(textDisplayCurProgress.ToString());
        }

        /// <summary>
        /// Bar k, counting from 1, is filled once k quests are done. E.g. with dropLvl 5 and 3
        /// quests done, the first bar and middle bars 0 and 1 are filled, while middle bar 2 (needs
        /// 4) and the last bar (needs 5) are not.
        /// </summary>
        private static void UpdateNumQuestProgress(GardenGame game, QuestHudButton questButton)
        {
            int numMidBars = (int)game.GetPretigeRequirement().dropLvl - 2;
            int numQuestsCompleted = game.questManager.questsCompleted;

            questButton.numQuestBarFirst.SetBool(ParamName_BarMidFilled, numQuestsCompleted > 0);
            questButton.numQuestBarLast.SetBool(ParamName_BarMidFilled, numQuestsCompleted >= numMidBars + 2);

            for (int i = 0; i < numMidBars; i++)
            {
                // Relies on OnPostInitialize having put at least numMidBars middle bars in use.
                Animator animator = questButton.numQuestBarMidPool.GetActiveObject<Animator>(i);
                animator.SetBool(ParamName_BarMidFilled, i + 2 <= numQuestsCompleted);
            }
        }

        private static void OpenPrestigeView(GardenGame game, GardenGameView gameView, QuestHudButton questButton)
        {
            OverlaySubView overlaySubview = MetaManager.instance.view.GetSubView<OverlaySubView>();
            GardenPrestigeView prestigeView = overlaySubview.Create<GardenPrestigeView>(questButton.prestigeViewPrefab);
            prestigeView.Initialize(game, gameView);
            overlaySubview.Open(prestigeView);
        }
    }
}
