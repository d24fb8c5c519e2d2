/*
 * Prompts the player to tap the perks HUD button and buy a manual perk upgrade. It triggers only
 * when upgrades are manual, no guide is running, the garden level and floor level-up stat are
 * zero, gold covers the first manual perk's cost, and the garden view is shown with no overlays
 * open. After the tap, ExecuteGuide fingerprints the perk list, waits for an overlay to open and
 * then for every overlay to close, and fingerprints the list again. A changed fingerprint is taken
 * as a purchase and sets state to 1. OnDone marks the guide complete and logs analytics only in
 * that case.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Util.Config;
using Miraren.View;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIGardenManualPerkUpgradeTutorialSubController : TutorialGuideAISubController
    {
        public const string TUTORIAL_ID = "GardenManualPerk";

        /// <summary>
        /// Outcome read by OnDone: -1 not run or no callback, 0 failed or no change, 1 perk list
        /// changed.
        /// </summary>
        int state = -1;

        public override string GetGuideId()
        {
            return TUTORIAL_ID;
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId) &&
                ConfigUtilExt.IsUpgradeManual() &&
                !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId()) &&
                gardenContext.Game.gardenLvl == 0 &&
                gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.FloorLevelUp) == 0)
            {
                // The perk lookup runs only after the cheaper flag and stat checks have passed.
                AutoUpgradeOption option = GetTgtPerkToUpgrade(gardenContext);
                // GetTgtPerkToUpgrade returns a new AutoUpgradeOption when nothing qualifies, and
                // this IsNull test filters that case.
                if (option.IsNull() == false && gardenContext.View.IsViewDisplayed)
                {
                   return MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0;
                }
            }
            return false;
        }

        /// <summary>
        /// Only the first option is considered. It is returned when gold covers its cost. A null or
        /// empty list, or an unaffordable first option, yields a new AutoUpgradeOption.
        /// </summary>
        public AutoUpgradeOption GetTgtPerkToUpgrade(GardenLogicContext gardenContext)
        {
            List<AutoUpgradeOption> options = gardenContext.Game.GetManualPerkList();
            if (options == null || options.Count <= 0)
            {
                return new AutoUpgradeOption();
            }

            if (gardenContext.Game.IsHaveEnough(LootChest.ChestGold(options[0].cost)))
            {
                return options[0];
            }
            return new AutoUpgradeOption();
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            HeadsUpDisplaySubView hud = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            GardenPerksHudButton perksButton = hud.GetButton<GardenPerksHudButton>();
            // The button is activated first, so the hand can target it even if it was inactive.
            perksButton.gameObject.SetActive(true);

            TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            state = -1;

            yield return tutorialView.ShowTappingHand(
                gardenContext.game,
                gardenContext.View,
                () => perksButton.button,
                new TutorialViewExt.Placement(new Vector2(-75f, 70f), -120f),
                isInterrupt: () => gardenContext.View.IsViewDisplayed == false || ViewUIUtil.IsHaveOverlayOpen(),
                doneCallback: (bool success) => state = success ? 1 : 0
            );
            // An interrupted or failed prompt leaves state at 0, or at -1 if no callback arrived,
            // so OnDone records nothing.
            if (state <= 0)
            {
                yield break;
            }
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            List<AutoUpgradeOption> perkList = gardenContext.Game.GetManualPerkList();
            // The fingerprint is taken before the overlay opens, so any purchase made in it
            // changes the later value.
            int curPerkHash = GetPerkListHash(perkList);

            // First waits for some overlay to reach the front, then for all overlays to close, so
            // the comparison runs after the player leaves the perk screens.
            while (overlaySubView.GetFrontOverlay() == null)
            {
                yield return null;
            }
            while (overlaySubView.GetFrontOverlay() != null)
            {
                yield return null;
            }

            perkList = gardenContext.Game.GetManualPerkList();
            // For example, buying the listed perk changes its tgtLvl or removes it from the list,
            // which alters the hash, so state becomes 1.
            if (GetPerkListHash(perkList) != curPerkHash)
            {
                state = 1;
            }
            else
            {
                state = 0;
            }
        }

        /// <summary>
        /// Order-sensitive fold starting at 7 that mixes four fields of each option with the
        /// multipliers 7, 11, 17 and 23. Arithmetic wraps on overflow in C#'s default unchecked
        /// context. A null list and an empty list both give 7. For one option the result is
        /// (((7*7+p)*11+u)*17+f)*23+t. Two different lists that collide on the hash would read as
        /// no change.
        /// </summary>
        int GetPerkListHash(List<AutoUpgradeOption> perkList)
        {
            int hash = 7;
            if (perkList != null)
            {
                foreach (AutoUpgradeOption option in perkList)
                {
                    hash = hash * 7 + option.perkType.GetHashCode();
                    hash = hash * 11 + option.upgradeType.GetHashCode();
                    hash = hash * 17 + option.floorId.GetHashCode();
                    hash = hash * 23 + option.tgtLvl.GetHashCode();
                }
            }
            
            return hash;
        }

        /// <summary>
        /// Completion and analytics are recorded only when ExecuteGuide saw the perk list change.
        /// </summary>
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (state > 0)
            {
                coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
                SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());
            }
        }
    }
}
