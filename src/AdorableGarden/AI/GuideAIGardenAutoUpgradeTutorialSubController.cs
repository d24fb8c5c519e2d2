/*
 * Points the player at the auto-upgrade HUD button with a tapping hand the first time they can
 * afford an upgrade, and marks the tutorial done only if they follow through. IsTriggerWhenEnabled
 * decides when to start. ExecuteGuide runs the hand and writes the outcome into the shared state
 * field. OnDone reads that field afterwards, so it only sees a result once ExecuteGuide's
 * completion callback has run.
 */
using System;
using System.Collections;
using Miraren.Util.Config;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIGardenAutoUpgradeTutorialSubController : TutorialGuideAISubController
    {
        public const string TUTORIAL_ID = "GardenAutoUpgrade";

        //============================================================================
        public override string GetGuideId()
        {
            return TUTORIAL_ID;
        }

        //============================================================================
        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            // Every condition must hold. No other guide can be running, upgrades must not be set
            // to manual, and this guide must not be completed. The garden must be at level 0 with
            // no upgrade ever recorded. There must be a cached auto-upgrade option whose cost the
            // current Scrap covers: for example, 50 Scrap against a cost of 40 passes. Finally,
            // the garden view must be showing with no overlay open.
            return string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId)
                && !ConfigUtilExt.IsUpgradeManual()
                && !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId())
                && gardenContext.Game.gardenLvl == 0
                && gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.Garden_Upgrades, 0) == 0
                && !gardenContext.Game.cachedAutoUpgradeOption.IsNull()
                && gardenContext.Game.gardenResourceManager.Get(Miraren.AdorableGarden.Loot.SpecType.Scrap) >= gardenContext.Game.cachedAutoUpgradeOption.cost
                && gardenContext.View.IsViewDisplayed
                && MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetOpenedOverlayCount() == 0;
        }

        //============================================================================
        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            HeadsUpDisplaySubView hud = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            AutoUpgradeHudButton upgradeButton = hud.GetButton<AutoUpgradeHudButton>();
            Miraren.AdorableGarden.View.TutorialView tutorialView = MetaManager.instance.view.GetSubView<Miraren.AdorableGarden.View.TutorialSubView>().TutorialView;
            // Reset before each run so a value left from an earlier run cannot make OnDone mark
            // the guide completed.
            state = -1;
            yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                delegate
                {
                    // The button is supplied through a delegate, so the tutorial view reads it
                    // when it asks for it rather than at this point.
                    return upgradeButton.button;
                }
                , new TutorialViewExt.Placement(new Vector2(-75f, 70f), -120f), null,
                // Auto cancel if user went into some new view
                delegate
                {
                    return !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen();
                },
                delegate (bool success)
                {
                    state = success ? 1 : 0;
                }
            );
        }

        /// <summary>
        /// Holds -1 until the tapping hand's callback runs, then 1 for success or 0 otherwise.
        /// </summary>
        private int state = -1;

        //============================================================================
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            // Only a positive state, set when the hand reported success, marks the guide completed
            // and logs it. Any other outcome leaves the guide open, so the trigger can fire again.
            if (state > 0)
            {
                coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
                Miraren.SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());
            }
        }
    }
}
