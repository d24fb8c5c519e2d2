/*
 * Walks the player through equipping a first piece of gear. The player taps the gear HUD button,
 * then the first item in a chosen slot tab of the customise overlay, then the equip button in the
 * info overlay, and a speech line plays if gear ends up equipped. ExecuteGuide is a coroutine that
 * polls the front overlay each frame between these steps. It holds a tutorial input lock from the
 * customise screen onward, and each early return after that point releases the lock. OnDone marks
 * the guide completed only if either avatar has any gear equipped.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;

namespace Miraren.AdorableGarden.AI {
    public class GuideAIGardenEquipGearTutorialSubController : TutorialGuideAISubController {
        public const string TUTORIAL_ID = "GardenEquipGear";
        public override string GetGuideId() { return TUTORIAL_ID; }

        private IdleNum CountLootboxKeys(GardenGame game) {
            return
                game.metaResourceManager.Get(SpecType.LOOTBOX_KEY_COMMON) +
                game.metaResourceManager.Get(SpecType.LOOTBOX_KEY_UNCOMMON) +
                game.metaResourceManager.Get(SpecType.LOOTBOX_KEY_RARE);
        }

        /// <summary>
        /// Returns true only when no other guide is running and IsGear_Outfit reports false. The
        /// guide must not be completed yet, and nothing may be equipped. At least one equipment
        /// piece must be owned, the garden view must be shown, and no overlay may be open.
        /// </summary>
        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext,
            YardLogicContext yardContext, HouseLogicContext houseContext) {

            if (!string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId)) return false;
            if (ConfigUtilExt.IsGear_Outfit())
                return false;

            if (gardenContext.Game.guideManager.completedGuideIds.Contains(this.GetGuideId())) return false;

            if (IsGearEquipped(gardenContext.Game))
                return false;

            if (gardenContext.Game.gearManager.CountEquipment() <= 0)
                return false;

            if (!gardenContext.View.IsViewDisplayed) return false;
            if (MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() > 0) return false;

            return true;
        }

        /// <summary>
        /// Checks clothing, then headwear, then transport, and returns the first slot for which the
        /// gear manager lists any ids. It returns NONE when all three are empty, and ExecuteGuide
        /// then stops.
        /// </summary>
        private GearSlot GetTargetSlot(GardenGame gardenGame) {
            if (gardenGame.gearManager.GetGidsBySlot(GearSlot.CLOTHING).Count > 0) {
                return GearSlot.CLOTHING;
            }
            if (gardenGame.gearManager.GetGidsBySlot(GearSlot.HEADWEAR).Count > 0) {
                return GearSlot.HEADWEAR;
            }
            if (gardenGame.gearManager.GetGidsBySlot(GearSlot.TRANSPORT).Count > 0) {
                return GearSlot.TRANSPORT;
            }
            return GearSlot.NONE;
        }

        /// <summary>
        /// True if either the player's avatar (you) or the partner has a head, body or transport id
        /// above zero. Only values above zero count as equipped.
        /// </summary>
        private bool IsGearEquipped(GardenGame gardenGame) {
            return gardenGame.avatarManager.you.gHeadId > 0 ||
            gardenGame.avatarManager.you.gBodyGid > 0 ||
            gardenGame.avatarManager.you.gTransportGid > 0 ||
            gardenGame.avatarManager.partner.gHeadId > 0 ||
            gardenGame.avatarManager.partner.gBodyGid > 0 ||
            gardenGame.avatarManager.partner.gTransportGid > 0;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext) {

            var hud = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            var hudButton = hud.GetButton<GearHudButton>();
            var tutView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;

            var isClicked = false;
            yield return tutView.ShowTappingHand(gardenContext.game, gardenContext.View,
                () => hudButton.button,
                new TutorialViewExt.Placement { pos = new Vector2(0f, 55f), forceScale = 110 },
                null,
                () => !gardenContext.View.IsViewDisplayed ||
                    ViewUIUtil.IsHaveOverlayOpen(),
                success => { isClicked = success; });
            // The hand was aborted or did not succeed. No input lock is held yet, so the coroutine
            // just stops.
            if (!isClicked) yield break;

            var oSubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

            // Waits frame by frame for the gear customise overlay to reach the front. The outfit
            // variant ends the guide, and so do all overlays closing; that count is checked after
            // the yield, so a closed state is seen one frame later.
            while(!(oSubView.GetFrontOverlay() is GearCustomizeView)) {
                if(oSubView.GetFrontOverlay() is OutfitCustomizeView) yield break;
                yield return null;
                if(oSubView.GetOpenedOverlayCount() == 0) yield break;
            }

            // Input stays locked from here to the end, so each later exit path calls EndInputLock
            // before yield break.
            tutView.StartInputLock();
            SkyDebug.LogWarning("[We're open!]");

            GearCustomizeView gearCustomizeView = oSubView.GetFrontOverlay() as GearCustomizeView;
            var tgtSlot = GetTargetSlot(gardenContext.Game);
            if (tgtSlot == GearSlot.NONE) {
                tutView.EndInputLock();
                yield break;
            }

            // Switches to the chosen slot's tab. The coroutine then yields one frame before
            // fetching that tab's widget and polling until its scroller reports IsInitialized.
            gearCustomizeView.gearTabWidget.SetTab(tgtSlot);

            yield return null;

            var widget = gearCustomizeView.gearTabWidget.GetTab(tgtSlot);
            while (widget.scroller.IsInitialized == false)
                yield return null;

            // With no active cells there is nothing to point at, so the lock is released and the
            // guide stops.
            var cells = widget.scroller.GetActiveCells();
            if (cells == null || cells.Count() == 0) {
                tutView.EndInputLock();
                yield break;
            }
            // The hand targets the first active cell, cast to GearCell.
            var shoe = cells.First() as GearCell;


            isClicked = false;
            yield return tutView.ShowTappingHand(gardenContext.game, gardenContext.View,
                () => shoe.button,
                new TutorialViewExt.Placement { pos = new Vector2(0f, 55f), forceScale = 110 },
                null,
                () => !gearCustomizeView.IsOpen || !gearCustomizeView.gearTabWidget.GetTab(tgtSlot).IsDisplayed,
                success => { isClicked = success; });
            if (!isClicked) {
                tutView.EndInputLock();
                yield break;
            }

            // Waits for the gear info overlay to come to the front. If the customise view closes
            // first, the lock is released and the guide ends.
            while(!(oSubView.GetFrontOverlay() is GearInfoView)) {
                if(!gearCustomizeView.IsOpen) { tutView.EndInputLock(); yield break; }
                yield return null;
            }

            GearInfoView gInfo = oSubView.GetFrontOverlay() as GearInfoView;
            isClicked = false;
            yield return tutView.ShowTappingHand(gardenContext.game, gardenContext.View,
                () => gInfo.equipYouButton,
                new TutorialViewExt.Placement { pos = new Vector2(0f, 55f), forceScale = 110 },
                null,
                () => !(oSubView.GetFrontOverlay() is GearInfoView),
                success => { isClicked = success; });
            if (!isClicked) {
                tutView.EndInputLock();
                yield break;
            }

            // Holds until the info overlay leaves the front before checking equipment, and still
            // bails out with the lock released if the customise view closes.
            while(oSubView.GetFrontOverlay() is GearInfoView) {
                if(!gearCustomizeView.IsOpen) { tutView.EndInputLock(); yield break; }
                yield return null;
            }

            // The closing line plays only if gear is actually equipped at this point. It uses the
            // yard context's game and view.
            if (IsGearEquipped(gardenContext.Game)) {

                yield return tutView.ShowSpeechDialog(yardContext.Game, yardContext.View,
                    new DialogSequence(
                        new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.BOTTOM_LEFT,
                            "Guide/EquipGear/A_Adore")),
                    isInputLockEnabled: true
                );
            }

            tutView.EndInputLock();

            yield break;
        }



        /// <summary>
        /// Completion is decided by the real equipped state, not by the tap results. Gear equipped
        /// on a run that ended early still completes the guide.
        /// </summary>
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext) {
            if (IsGearEquipped(coreContext.Game))
                coreContext.Game.guideManager.SetGuideCompleted(this.GetGuideId());
        }
    }
}
