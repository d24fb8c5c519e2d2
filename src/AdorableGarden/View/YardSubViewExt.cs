/*
 * Builds the yard for a yard subview and keeps its decor-slot upgrade buttons in line with the
 * model. Initialization instantiates the yard prefab named by the yard's template under roomParent
 * and stores it on the subview. Post-initialization then asks the subview's room view to finish
 * its own setup. When the upgrade choices change, the button pool is rebuilt with at most one
 * button per choice.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;

namespace Miraren.AdorableGarden.View
{
    ///
    /// Extension methods for YardSubView.
    ///
    public static class YardSubViewExt
    {
        ///
        /// Initiator of YardSubView.
        ///
        public static void OnInitialize(BaseGame game, BaseGameView gameView, YardSubView yardSubView)
        {
            CreateYardView(game, gameView, yardSubView);
        }

        public static void OnPostInitialize(BaseGame game, BaseGameView gameView, YardSubView yardSubView)
        {
            yardSubView.GetRoomView().PostInitialize();
        }

        ///
        /// Event handler to respond to model event due to decor upgrade choice changed.
        ///
        public static void OnModelEventDecorUpgradeChoiceChanged(YardGame game, YardGameView gameView, YardSubView yardSubView, ModelEventDecorUpgradeChoiceChangedData eventData)
        {
            InitializeDecorUpgradeButtons(game, gameView, yardSubView, eventData.newChoices);
        }

        private static YardView CreateYardView(BaseGame game, BaseGameView gameView, YardSubView yardSubView)
        {
            // game must be a YardGame. For any other type the cast yields null and the next line
            // throws.
            var yardGame = game as YardGame;
            var yardTemplateId = yardGame.yard.templateId;
            var yardTemplate = YardTemplate.GetById(yardTemplateId);
            // A missing template or prefab leaves yardView null. That case is logged and null is
            // returned, and the subview's YardView stays as it was.
            var yardView = yardTemplate?.yardPrefab?.Instantiate<YardView>();
            if (yardView != null)
            {
                yardSubView.YardView = yardView;
                // Passing false keeps the prefab's local transform values under roomParent.
                yardView.transform.SetParent(yardSubView.roomParent, false);
                yardView.Initialize(game, gameView, yardTemplateId);
            }
            else
            {
                UnityEngine.Debug.LogError("[YardSubViewController].OnInitialize: Yard view prefab not found [" + yardTemplateId + "]", yardSubView);
            }
            return yardView;
        }

        private static void InitializeDecorUpgradeButtons(YardGame game, YardGameView gameView, YardSubView yardSubView, LootChoice[] upgradeChoices)
        {
            // All buttons are released first, so a null choice array simply clears them.
            yardSubView.decorUpgradeButtonPool.ReleaseAll();
            if (upgradeChoices != null)
            {
                foreach (var upgradeChoice in upgradeChoices)
                {
                    var rewardCount = upgradeChoice.GetRewardCount();
                    // Only the first decor-slot upgrade reward in each choice produces a button,
                    // using its drop type, and choices without such a reward get none. For
                    // example, rewards of coins, a standard slot upgrade and a mega slot upgrade
                    // give one button, for the standard slot upgrade.
                    for (int i = 0; i < rewardCount; ++i)
                    {
                        var chestInfo = upgradeChoice.GetReward(i);
                        // Check if the chest is a decor slot upgrade type, then display.
                        if (chestInfo.specType == SpecType.UPGRADE_STANDARD_DECOR_SLOT || chestInfo.specType == SpecType.UPGRADE_MEGA_DECOR_SLOT)
                        {
                            yardSubView.decorUpgradeButtonPool.Get<DecorSlotUpgradeButton>().Initialize(game, gameView, chestInfo.dropType, upgradeChoice);
                            break;
                        }
                    }
                }
            }
        }
    }
}
