/*
 * Walks the player through upgrading a body outfit by feeding it another outfit. A coroutine locks
 * input, makes sure the garden view is shown, plays a speech line, then points a tapping hand at
 * each control in turn: the gear HUD button, the GEAR_TO_LVL cell in the body tab, the info
 * overlay's upgrade button, the GEAR_TO_CONSUME cell in the level-up overlay and the level-up
 * button. Between prompts it polls once per frame until the expected overlay is in front or a
 * scroller is initialized, so each step relies on the UI the previous tap opened. The shared
 * isClicked flag carries prompt results, and two failed prompts end the coroutine early. OnDone
 * marks the guide complete without checking any outcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIGardenLvlGearTutorialSubController : GuideAISubController
    {
        /// <summary>
        /// Identifier returned by GetGuideId and recorded as completed in OnDone.
        /// </summary>
        public const string TUTORIAL_ID = "GardenLvlGear";

        /// <summary>
        /// Also compared against the template of the local avatar's equipped body gear in
        /// IsCorrectGearEquipped.
        /// </summary>
        public const string GEAR_TO_LVL = "BdOrangeSingletGearTemplate";//Can levelup the item if this match
        public const string GEAR_TO_CONSUME = "BdYellowDressGearTemplate";//This gear would be consume

        public override string GetGuideId()
        {
            return TUTORIAL_ID;
        }

        /// <summary>
        /// Adds the three lootbox key resource amounts using IdleNum addition.
        /// </summary>
        IdleNum CountLootboxKeys(GardenGame game)
        {
            return game.metaResourceManager.Get(SpecType.LootboxKeyCop) +
                game.metaResourceManager.Get(SpecType.LootboxKeyCow) +
                game.metaResourceManager.Get(SpecType.LootboxKeyHero);
        }

        /// <summary>
        /// Returns false for every context, so this check never reports the guide as ready to
        /// start.
        /// </summary>
        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            return false;
        }


        /// <summary>
        /// Checks Body, Head, then Transportation and returns the first slot holding at least one
        /// gear id. For example, with no body gear and two head gears it returns Head. Returns
        /// Undefined when all three slots are empty.
        /// </summary>
        GearSlot GetTargetSlot(GardenGame gardenGame)
        {
            //Just Body, Head then transport are possible
            if(gardenGame.gearManager.GetGidsBySlot(GearSlot.Body).Count > 0)
                return GearSlot.Body;
            if (gardenGame.gearManager.GetGidsBySlot(GearSlot.Head).Count > 0)
                return GearSlot.Head;
            if (gardenGame.gearManager.GetGidsBySlot(GearSlot.Transportation).Count > 0)
                return GearSlot.Transportation;
            return GearSlot.Undefined;
        }

        /// <summary>
        /// Only the local avatar's body slot is checked. If no gear is found for that gid, the
        /// null-conditional yields null, which differs from GEAR_TO_LVL, so the result is false
        /// rather than an exception.
        /// </summary>
        bool IsCorrectGearEquipped(GardenGame gardenGame)
        {
            long equippedGid = gardenGame.avatarManager.you.gBodyGid;
            if (gardenGame.gearManager.GetGear(equippedGid)?.templateId != GEAR_TO_LVL)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first gid of the GEAR_TO_CONSUME template that is not worn in any of the six
        /// head, body or transport slots of either avatar. Returns -1 when none exists or every
        /// match is worn.
        /// </summary>
        long GetGearToConsume(GardenGame gardenGame)
        {
            List<long> gearGids = gardenGame.gearManager.GetGearsByTemplateId(GEAR_TO_CONSUME);
            foreach (long gid in gearGids)
            {
                if (gardenGame.avatarManager.you.gHeadId != gid
                    && gardenGame.avatarManager.you.gBodyGid != gid
                    && gardenGame.avatarManager.you.gTransportGid != gid
                    && gardenGame.avatarManager.partner.gHeadId != gid
                    && gardenGame.avatarManager.partner.gBodyGid != gid
                    && gardenGame.avatarManager.partner.gTransportGid != gid)
                {
                    return gid;
                }
            }
            return -1;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            HeadsUpDisplaySubView hud = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            GearHudButton gearButton = hud.GetButton<GearHudButton>();
            TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            // Each of the three exits below calls EndInputLock, so input stays locked only while
            // the guide runs.
            tutorialView.StartInputLock();

            // If the garden is not shown, the coroutine requests the Garden state and then waits
            // frame by frame until the view reports it is displayed.
            if (!gardenContext.View.IsViewDisplayed)
            {
                gardenContext.View.ViewEventGameViewStateChangeRequested?.Invoke(
                    EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Garden));
                while (!gardenContext.View.IsViewDisplayed)
                {
                    yield return null;
                }
            }

            // The speech dialog is yielded, so the hand prompts start only after it finishes.
            yield return tutorialView.ShowSpeechDialog(
                    yardContext.Game,
                    yardContext.View,
                    new DialogSequence(
                        new DialogMessage(
                            "AvatarYouUnitTemplate",
                            UISpeechDialog.Position.Left,
                            "We can <color=#FF821E>upgrade outfits</color> with unused ones!")
                        ),
                    true
                );
            OverlaySubView OverlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            bool isClicked = false;
            // If the gear customize overlay is already in front, the HUD prompt is skipped.
            // Otherwise all overlays are closed without animation, because an open overlay counts
            // as an interruption for the prompt below.
            if (OverlaySubView.GetFrontOverlay() is not GearCustomizeView)
            {
                OverlaySubView.CloseAllOverlays(animated: false);
                yield return tutorialView.ShowTappingHand(
                    gardenContext.game,
                    gardenContext.View,
                    () => gearButton.button,
                    new TutorialViewExt.Placement(new Vector2(0f, 55f), 110f),
                    isInterrupt: () => gardenContext.View.IsViewDisplayed == false || ViewUIUtil.IsHaveOverlayOpen(),
                    doneCallback: (isSuccess) => { isClicked = isSuccess; }
                    );
                // The prompt was interrupted or not completed, so the lock is released and the
                // guide stops here.
                if (!isClicked)
                {
                    tutorialView.EndInputLock();
                    yield break;
                }
            }
            // Waits until the gear customize overlay is in front, whether the tap opened it or it
            // was already open.
            while (OverlaySubView.GetFrontOverlay() is not GearCustomizeView)
            {
                yield return null;
            }
            GearCustomizeView gearCustomizeView = OverlaySubView.GetFrontOverlay() as GearCustomizeView;
            // Forces the body tab. The loop after it covers any delay before the widget reports
            // the switch.
            gearCustomizeView.gearTabWidget.SetTab(GearSlot.Body);
            while (gearCustomizeView.gearTabWidget.GetCurrentTabSlot() != GearSlot.Body)
            {
                yield return null;
            }
            GearSlotWidget gearWidget = gearCustomizeView.gearTabWidget.GetTab(GearSlot.Body);
            // The scroller must be initialized before MakeVisible can scroll the target gear into
            // view.
            while (!gearWidget.scroller.IsInitialized)
            {
                yield return null;
            }
            GearScrollerExt.MakeVisible(gardenContext.Game, gardenContext.View, gearWidget.scroller, GEAR_TO_LVL);
            GearCell gearCell = null;
            // The cell can be missing until the scroll has laid it out, so lookup repeats each
            // frame. Because the yield follows the lookup, at least one frame passes even when the
            // cell is found at once.
            while (gearCell == null)
            {
                gearCell = GearScrollerExt.GetGearCellByGearTemplateId(gardenContext.Game, gardenContext.View, gearWidget.scroller, GEAR_TO_LVL);
                yield return null;
            }

            // This prompt has no isInterrupt, so the hand stays until the gear cell is tapped.
            yield return tutorialView.ShowTappingHand(
                gardenContext.game,
                gardenContext.View,
                () => gearCell.button,
                new TutorialViewExt.Placement(new Vector2(0f, 55f), 110f),
                doneCallback: (isSuccess) => { isClicked = isSuccess; }
                );
            while (!isClicked)
            {
                yield return null;
            }

            // Waits for the info overlay that tapping the gear cell opens.
            while (OverlaySubView.GetFrontOverlay() is not GearInfoView)
            {
                yield return null;
            }

            while (OverlaySubView.GetFrontOverlay() is not GearInfoView)
            {
                yield return null;
            }

            GearInfoView gearInfoView = OverlaySubView.GetFrontOverlay() as GearInfoView;

            // Reset so the check below reflects only the upgrade-button prompt.
            isClicked = false;
            // Interrupted as soon as the info overlay leaves the front, for example when the
            // player closes it.
            yield return tutorialView.ShowTappingHand(
                gardenContext.game,
                gardenContext.View,
                () => gearInfoView.upgradeButton,
                new TutorialViewExt.Placement(new Vector2(0f, 55f), 110f),
                isInterrupt: () => OverlaySubView.GetFrontOverlay() is not GearInfoView,
                doneCallback: (isSuccess) => { isClicked = isSuccess; }
                );
            if (!isClicked)
            {
                tutorialView.EndInputLock();
                yield break;
            }

            // Waits for the level-up overlay opened by the upgrade button.
            while (OverlaySubView.GetFrontOverlay() is not GearLevelUpView)
            {
                yield return null;
            }

            GearLevelUpView gearLvlUpView = OverlaySubView.GetFrontOverlay() as GearLevelUpView;
            while (!gearLvlUpView.gearScroller.IsInitialized)
            {
                yield return null;
            }
            // Same pattern as the body tab: wait for initialization, scroll the gear to consume
            // into view, then poll for its select cell.
            GearScrollerExt.MakeVisible(gardenContext.Game, gardenContext.View, gearLvlUpView.gearScroller, GEAR_TO_CONSUME);
            GearSelectCell gearSelectCell = null;
            while (gearSelectCell == null)
            {
                gearSelectCell = GearSelectScrollerExt.GetGearCellByGearTemplateId(gardenContext.Game, gardenContext.View, gearLvlUpView.gearScroller, GEAR_TO_CONSUME);
                yield return null;
            }

            // Reset so the loop below waits for this prompt's own result.
            isClicked = false;
            yield return tutorialView.ShowTappingHand(
                gardenContext.game,
                gardenContext.View,
                () => gearSelectCell.button,
                new TutorialViewExt.Placement(new Vector2(0f, 55f), 110f),
                doneCallback: (isSuccess) => { isClicked = isSuccess; }
                );
            while (!isClicked)
            {
                yield return null;
            }

            // Reset again before the final prompt on the level-up button.
            isClicked = false;
            yield return tutorialView.ShowTappingHand(
                gardenContext.game,
                gardenContext.View,
                () => gearLvlUpView.levelUpButton,
                new TutorialViewExt.Placement(new Vector2(0f, 55f), 110f),
                doneCallback: (isSuccess) => { isClicked = isSuccess; }
                );
            while (!isClicked)
            {
                yield return null;
            }

            // Waits for the level-up overlay and then the info overlay to leave the front, in that
            // order, before input is unlocked.
            while (OverlaySubView.GetFrontOverlay() is GearLevelUpView)
            {
                yield return null;
            }
            while (OverlaySubView.GetFrontOverlay() is GearInfoView)
            {
                yield return null;
            }
            tutorialView.EndInputLock();
        }


        /// <summary>
        /// Marks the guide complete without checking the state of any step.
        /// </summary>
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
        }
    }
}
