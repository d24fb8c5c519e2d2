/*
 * Shows a unit waiting for a click to start the next story. While in that state it is clickable
 * and shows an icon with requirement text. It adds an alert child on the icon and a vfx once the
 * next story can start. Entering applies all of these at once, and the four-per-second update
 * keeps them in step with progress. Clicking raises the garden view's wait-for-story dialog event.
 * The shared state is the control's iconInstance and VfxInstance. Each step leans on the icon
 * existing, and the vfx is created once and only removed when the unit leaves the state.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.AI;
using Miraren.UI;
using I2.Loc;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlStoryWaitForClickHandler : UnitViewCtrlClickableHandler
    {
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            UnitViewCtrlStoryWaitForClick cropReadyCtrl = ctrl as UnitViewCtrlStoryWaitForClick;

            if (cropReadyCtrl == null)
                yield break;

            // The exit step runs first, clearing clicks, icon and vfx before any new entry
            // rebuilds them.
            if (oldState is UnitStateStoryWaitForClick)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, cropReadyCtrl);
                RemoveVfx(cropReadyCtrl);
            }

            if (newState is UnitStateStoryWaitForClick)
            {
                unitView.SetIsCanClick(true);
                InstantiateIcon(game, gameView, cropReadyCtrl);
                // Text, alert and vfx are applied as soon as the icon exists, instead of waiting
                // for the next update tick.
                UpdateReqTexts(game, cropReadyCtrl);
                CheckAndInstantiateAlert(game, cropReadyCtrl);
                CheckAndInstantiateVfx(game, cropReadyCtrl);
            }

            yield break;
        }

        public override void OnUnitClicked(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            // After base click handling, the event is raised only if the garden view has
            // listeners, using pooled event data.
            base.OnUnitClicked(game, gameView, unitView, ctrl);
            
            // open story select dialog
            (gameView as GardenGameView).ViewEventWaitForStoryDialogOpen?.Invoke(EventDataPool.instance.GetViewEventWaitForStoryDialogOpenData());
        }

        /// <summary>
        /// Runs four times a second so the requirement text, alert and vfx follow progress made
        /// while the icon is shown. The text, alert and vfx steps do nothing without an icon.
        /// </summary>
        public override void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, float deltaTime)
        {
            base.OnUpdateFourFPS(game, gameView, unitView, ctrl, deltaTime);
            
            UnitViewCtrlStoryWaitForClick storyCtrl = ctrl as UnitViewCtrlStoryWaitForClick;
            UpdateReqTexts(game, storyCtrl);
            CheckAndInstantiateAlert(game, storyCtrl);
            // The vfx is only ever added here, never removed, so it stays even if the story stops
            // being startable until the unit leaves the state.
            if (storyCtrl.iconInstance != null)
            {
                CheckAndInstantiateVfx(game, storyCtrl);
            }
        }

        private void RemoveVfx(UnitViewCtrlStoryWaitForClick ctrl)
        {
            if (ctrl.VfxInstance != null)
            {
                GameObject.Destroy(ctrl.VfxInstance);
                ctrl.VfxInstance = null;
            }
        }

        private void CheckAndInstantiateAlert(BaseGame game, UnitViewCtrlStoryWaitForClick ctrl)
        {
            if (ctrl.iconInstance != null)
            {
                // The alert child is added or removed on each call to match whether the next story
                // can start now.
                UIAnchor uiAnchor = ctrl.iconInstance.GetComponent<UIAnchor>();
                bool isCanStartStory = game.IsCanStartStory(game.storyManager.nextStoryId);
                uiAnchor.AddOrRemoveChild(isCanStartStory);
            }
        }

        /// <summary>
        /// Picks which requirement the icon's widget shows for the next story. The chapter
        /// requirement wins while it is unmet; otherwise the crop level requirement is shown with
        /// its progress.
        /// </summary>
        private void UpdateReqTexts(BaseGame game, UnitViewCtrlStoryWaitForClick ctrl)
        {
            if (ctrl.iconInstance == null)
            {
                return;
            }
            GardenGame gardenGame = game as GardenGame;
            if (ctrl == null || gardenGame == null)
            {
                return;
            }

            // get next story req
            StoryDef story = StoryDef.GetStoryById(game.storyManager.nextStoryId);
            LootChest greenhouseReq = null;
            LootChest cropsLvlReq = null;
            // If several chests share a spec type, the last one in unlockReq is used.
            foreach (LootChest lc in story.unlockReq)
            {
                if(lc.specType == SpecType.CurChapter)
                {
                    greenhouseReq = lc;
                }
                else if(lc.specType == SpecType.CropLvl)
                {
                    cropsLvlReq = lc;
                }
            }

            // update reqs text according to state
            UnitViewStoryReqWidget reqWidget = ctrl.iconInstance.GetComponent<UnitViewStoryReqWidget>();
            if(reqWidget == null)
            {
                return;
            }
            // If neither requirement is shown, the widget's two objects keep whatever active state
            // they already had.
            if(greenhouseReq != null && !gardenGame.IsHaveEnoughRemappedChapter(greenhouseReq))
            {
                // greenhouse has priority, it must be upgraded first if not enough
                reqWidget.greenhouseReq?.SetActive(true);
                reqWidget.cropsLvlReq?.SetActive(false);
            }
            else if(cropsLvlReq != null)
            {
                reqWidget.greenhouseReq?.SetActive(false);
                reqWidget.cropsLvlReq?.SetActive(true);
                // The required level is capped at the current max total crop level, and progress
                // is capped at that result. Example: dropLvl 30 and max 25 give reqLvl 25; a
                // current total of 27 shows 25/25, and 10 shows 10/25.
                int reqLvl = UnityEngine.Mathf.Min((int)cropsLvlReq.dropLvl, gardenGame.GetCurrentMaxTotalCropsLevel());
                int curLvl = UnityEngine.Mathf.Min(reqLvl, gardenGame.GetCurrentTotalCropsLevel());
                reqWidget.cropsLvlReqText?.SetText(new StringParamLoc(ScriptLocalization.Garden.LevelProgress, curLvl, reqLvl), true);
            }
        }

        private GameObject CheckAndInstantiateVfx(BaseGame game, UnitViewCtrlStoryWaitForClick ctrl)
        {
            UnitViewCtrlStoryWaitForClick cropReadyCtrl = ctrl;
            // The vfx is only created when none exists and the next story can start; otherwise
            // null is returned.
            if (cropReadyCtrl.VfxInstance == null)
            {
                bool isCanStartStory = game.IsCanStartStory(game.storyManager.nextStoryId);
                if (isCanStartStory)
                {
                    return InstantiateVfx(cropReadyCtrl);
                }
            }

            return null;
        }

        private GameObject InstantiateVfx(UnitViewCtrlStoryWaitForClick ctrl)
        {
            if (ctrl.VfxInstance != null)
            {
                // already instantiated
                return ctrl.VfxInstance;
            }

            // instantiate new vfx
            ctrl.VfxInstance = ctrl.vfxPrefab?.Instantiate();

            // With no prefab nothing is stored, so a later update tick tries again.
            if (ctrl.VfxInstance != null)
            {
                if (ctrl.locVfx != null)
                {
                    // Without a locVfx the instance has no parent set here.
                    ctrl.VfxInstance.transform.SetParent(ctrl.locVfx, false);
                }
                return ctrl.VfxInstance;
            }
            else
            {
                return null;
            }
        }
    }

}
