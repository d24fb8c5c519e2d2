/*
 * Drives the cafe game the way a player would and checks the outcomes: each fact builds a scene,
 * advances it with EngineLoop.RunFrame, invokes button onClick handlers or raises view events,
 * then asserts on model state such as resources, unit states, decor slot data stores and AI action
 * lists, and on which overlay UIOverlayController shows in front. Scenes come from StartCafe,
 * StartSanctuary or helpers of the sibling test classes, and TapDecor and AddGuest stand for a tap
 * on a decor and a guest entering the cafe. Many loops run frames up to a fixed cap until a
 * condition holds, so a condition that never comes true ends in a failed assertion rather than a
 * hang. Several facts change shared static state, such as template tables,
 * ServerTimeSubManager.serverOffset or a purchase hook, and restore it at the end, some of them
 * inside finally blocks.
 */
using System.Linq;
using Miraren;
using Miraren.Numeric;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using CoreGameSettings = Miraren.CoreGameSettings;

namespace LogicProject.Tests
{
    /// <summary>
    /// Holds no fields, so nothing passes from one fact to the next through the class itself;
    /// shared state lives in statics such as EngineLoop, UIOverlayController.instance, the template
    /// tables and CoreGameSettings.
    /// </summary>
    public class CafeFloorTests
    {
        /// <summary>
        /// Resets the engine loop first so frames and objects of an earlier fact are gone, then
        /// puts a MetaManager on a new GameObject, and only then builds the cafe through
        /// StartTests.StartBuiltCafe, so the manager exists while the cafe is built.
        /// </summary>
        static CoreGameScene StartCafe()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            return StartTests.StartBuiltCafe();
        }

        /// <summary>
        /// The start after the tutorials with the sanctuary bought, its first frames run.
        /// </summary>
        static CoreGameScene StartSanctuary()
        {
            // Starts from the cafe the store HUD tests build after their tutorials; the steps
            // below then move it to the sanctuary.
            CoreGameScene scene = CafeStoreHudTests.StartCafeAfterTutorials();
            // A returning player, past the tutorials that a built cafe and its sanctuary would trigger, who has baked
            // the bakery's first bread and looks at the sanctuary; Erika's login reward tutorial is not done, so no soft
            // guide opens its overlay over the sanctuary's and pauses the units.
            TutorialAISubController.controllers.FindAll(tutorial => tutorial.GetTutorialId() != TutorialAILoginRewardSubController.TUTORIAL_ID).ForEach(tutorial => scene.game.tutorialManager.SetTutorialComplete(tutorial.GetTutorialId()));
            // The stat is raised by one before the next frame, so that frame already sees a bread
            // baked.
            scene.game.ModifyPlayStats(PlayStats.TOTAL_BREADS_BAKED, 1);
            EngineLoop.RunFrame(0.1f);
            // The sanctuary room id comes from the shared settings; it is unlocked first and then
            // made the current room.
            scene.game.UnlockRoom(CoreGameSettings.GetSettings().sanctuaryRoomId);
            scene.game.SetCurRoomId(CoreGameSettings.GetSettings().sanctuaryRoomId);
            // Five frames of 0.1 s give the sanctuary half a second of game time to settle before
            // the front overlay is checked.
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The built cafe's fourth table brings the popup offers: the player closes the one its guide shows.
            Assert.IsType<SkyOfferPopupOverlay>(UIOverlayController.instance.GetFrontOverlay()).CloseButton.onClick.Invoke();
            // One frame after the close lets the overlay controller process it before the scene is
            // handed back.
            EngineLoop.RunFrame(0.1f);
            return scene;
        }

        /// <summary>
        /// The player's tap on a decor; returns the screen it opens.
        /// </summary>
        static T TapDecor<T>(CoreGameScene scene, string decorSlotId) where T : UIOverlay
        {
            // Takes the selectable object of the decor slot's view, so the tap goes through the
            // same pointer handlers a touch would.
            SelectableObject target = scene.view.GetDecorSlotView(decorSlotId).selectableObj;
            // A press followed by a release with no frame between them is the tap.
            target.OnPointerDown();
            target.OnPointerUp();
            // Five frames of 0.1 s let the opened screen reach the front of the overlay stack.
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // Fails unless the front overlay is exactly of type T, and returns it typed so callers
            // can press its buttons.
            return Assert.IsType<T>(UIOverlayController.instance.GetFrontOverlay());
        }

        /// <summary>
        /// Builds a rabbit guest with no actions queued; callers add the actions they want to
        /// check.
        /// </summary>
        static AIUnit AddGuest(CoreGameScene scene)
        {
            Unit unit = scene.game.CreateUnit("Rabbit01GuestUnitData");
            // The unit is placed in the cafe room found by the settings' template id, whatever
            // room is current.
            scene.game.GetRoomByTemplateId(CoreGameSettings.GetSettings().cafeRoomId).UnitEnterRoom(unit);
            AIUnit aiUnit = new AIUnit(unit);
            // Registering the AIUnit under the unit's instance id is what lets the AI update it
            // and lets lookups by id find it; Dictionary.Add throws if that id is already
            // registered.
            scene.ai.unitInstanceToAiUnit.Add(unit.instanceId, aiUnit);
            return aiUnit;
        }

        [Fact]
        public void AGuestMovesOnPastAnItemDroppedInItsRoomForUnitsAndItemsNeverShareAnInstanceId()
        {
            CoreGameScene scene = StartCafe();
            AIUnit guest = AddGuest(scene);
            // Drops flour in the guest's own room at the guest's position, with the guest as its
            // originator, so an item and a unit share a room and a spot.
            Item flour = scene.game.GetRoomByTemplateId(guest.unit.roomTemplateId).CreateItem(ItemData.GetItemById("FlourItemData"), guest.unit, guest.unit.pos, LootData.Chest.ChestAcorn(10));
            // If the two shared an id, lookups keyed by instance id could mix the item and the
            // guest; the asserts after the move check the guest still has its view and ends where
            // its move ends.
            Assert.NotEqual(guest.unit.instanceId, flour.instanceId);
            Vector2 from = guest.unit.pos;
            // A move of 3 units along x from the current position.
            guest.AddAiAction(new AIActionMove(from, from + new Vector2(3f, 0f), 2f));
            // Twenty frames of 0.1 s run 2 s of game time for the move.
            for (int i = 0; i < 20; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.NotNull(scene.view.GetUnitView(guest.unit.GetInstanceId()));
            // Exact equality: the guest must end on the target point, not merely near it.
            Assert.Equal(from + new Vector2(3f, 0f), guest.unit.pos);
        }

        [Fact]
        public void TC_03_CookServesGuestOnSecondTick()
        {
            CoreGameScene scene = StartCafe();
            AIUnit guest = AddGuest(scene);
            // A cook action of 0.2 for the pancake recipe; the frames below are each 0.5 s, longer
            // than that.
            AIActionCook cook = new AIActionCook(0.2f, "PancakeRecipeData");
            guest.AddAiAction(cook);
            int served = 0;
            // Counts each ModelEventGuestServed raised from here on.
            scene.game.ModelEventGuestServed += data => served++;

            // After the first 0.5 s frame nothing is served yet even though the frame outlasts the
            // cook's 0.2, and the unit is in the cooking state: cooking starts on one tick.
            EngineLoop.RunFrame(0.5f);
            Assert.Equal(0, served);
            Assert.IsType<UnitStateCafeCooking>(guest.unit.unitState);

            // The serve comes on the second tick: one event, the action marked Done and the unit's
            // state cleared back to null.
            EngineLoop.RunFrame(0.5f);
            Assert.Equal(1, served);
            Assert.Equal(AIActionStatus.Done, cook.status);
            Assert.Null(guest.unit.unitState);
        }

        [Fact]
        public void TC_03_AfterTheTutorialsAnOrderTappedCooksOnItsTableAndTheGuestPaysItsDishAtTheTable()
        {
            // Starts from the state reached by tapping through the basic tutorials in the events
            // tests.
            CoreGameScene scene = CafeEventsTests.TapThroughTheBasicTutorials();
            // The promoter brings guests (the screens that show closed); one sits at a table and shows its order for a dish learned.
            AIUnit guest = null;
            UnitViewCompCafeOrderFood order = null;
            // Up to 600 rounds of play, stopping once the found guest's order view has an order
            // button; order?.orderFoodButton stays null while no guest or no button is found.
            for (int i = 0; i < 600 && order?.orderFoodButton == null; i++)
            {
                CafeStoreHudTests.PlayOn(scene, typeof(UIOverlay));
                // Picks any registered AI unit whose current action is an AIActionOrderFood for a
                // recipe already unlocked, since only those orders can be cooked.
                guest = scene.ai.unitInstanceToAiUnit.Values.FirstOrDefault(u => u.GetCurAction() is AIActionOrderFood o && scene.game.IsRecipeUnlocked(o.recipeId));
                order = guest == null ? null : scene.view.GetUnitView(guest.unit.GetInstanceId()).GetUnitViewComp<UnitViewCompCafeOrderFood>();
            }
            // Read after the loop; if no guest was found within 600 rounds, guest is null here and
            // the fact fails.
            string recipeId = ((AIActionOrderFood)guest.GetCurAction()).recipeId;
            // Single fails unless exactly one decor slot holds this guest as its child unit, which
            // is the table it sits at.
            DecorSlot table = scene.game.decorSlotsManager.decorSlots.Values.Single(slot => slot.childUnitId == guest.unit.instanceId);
            DecorViewCompCafeTableCooking cooking = scene.view.GetDecorSlotView(table.templateId).GetComponentInChildren<DecorViewCompCafeTableCooking>();
            // Before the order tap the table shows no dish.
            Assert.False(cooking.anchorFood.IsHaveChild);

            // The player taps the order: the dish shows cooking on the table while the guest waits, and is gone once served.
            order.orderFoodButton.button.onClick.Invoke();
            int cookingFrames = 0;
            // Plays on until the guest's action list holds an AIActionPay, where an index below
            // zero means none yet, for at most 300 rounds.
            for (int i = 0; i < 300 && guest.GetAIActionIndexByType<AIActionPay>() < 0; i++)
            {
                CafeStoreHudTests.PlayOn(scene, typeof(UIOverlay));
                if (guest.unit.unitState is UnitStateCafeCooking)
                {
                    Assert.True(cooking.anchorFood.IsHaveChild);
                    Assert.NotNull(cooking.cookingFill);
                    // Counts the rounds seen in the cooking state; each of them must show the dish
                    // and its fill on the table.
                    cookingFrames++;
                }
            }
            // At least one cooking round must have been seen, otherwise the checks inside the loop
            // never ran.
            Assert.True(cookingFrames > 0);
            // Once the guest moves on to pay, the dish has left the table.
            Assert.False(cooking.anchorFood.IsHaveChild);

            // It pays its dish's price at its table's pickup, which the player taps.
            AIActionPay pay = (AIActionPay)guest.GetAIActionByIndex(guest.GetAIActionIndexByType<AIActionPay>());
            // The pay action's first reward must equal the recipe's sell price, compared as drop
            // counts.
            Assert.Equal(CoreGameExtension.GetRecipeSellPrice(scene.game, recipeId).dropCount, pay.rewards[0].dropCount);
            Item acorn = null;
            for (int i = 0; i < 50 && acorn == null; i++)
            {
                EngineLoop.RunFrame(0.1f);
                // The paid acorns are items grouped as the pay action's group id, a dash and the
                // acorn spec type; the loop waits up to 50 frames for the first one.
                acorn = scene.game.itemsManager.GetItemsByGroupId(pay.groupId + "-" + SpecType.ACORN).FirstOrDefault();
            }
            // The count is read before the tap so the rise can be checked after it.
            long acorns = scene.game.GetResourceCount(SpecType.ACORNS);
            // Tapping the item's select button picks it up; one frame later the acorn count must
            // be higher.
            scene.view.GetItemView(acorn.GetInstanceId()).GetSelectButton().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.True(scene.game.GetResourceCount(SpecType.ACORNS) > acorns);
            // Resets the engine loop so this scene does not run on into the next fact.
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_06_AGuestServedAfterItsOrderTapIsUnlockedAndDialogDataFoundByGuestId()
        {
            // The lookup by guest id returns the subclass for a known guest, and null for an
            // unknown id and for a null id.
            GuestDialogData shark = GuestDialogData.GetDataByGuestId("SharkGuestUnitData");
            Assert.IsType<SharkGuestDialogData>(shark);
            Assert.NotEmpty(shark.GetUnlockDialogSequence().dialogSequence);
            Assert.Null(GuestDialogData.GetDataByGuestId("NoSuchGuestUnitData"));
            Assert.Null(GuestDialogData.GetDataByGuestId(null));

            // A guest let in (once the first tick has found the tables) sits at a table and orders its dish (the omelette, below its ten stars); a tap on its order has it cooked and served, which unlocks it.
            CoreGameScene scene = StartCafe();
            // Every registered tutorial is marked complete so none pauses the guest.
            TutorialAISubController.controllers.ForEach(c => scene.game.tutorialManager.SetTutorialComplete(c.GetTutorialId()));
            scene.game.UnlockRecipe("OmeletteRecipeData");
            // One frame first, so the cafe has found its tables before the guest is created.
            EngineLoop.RunFrame(0.1f);
            scene.ai.CreateNewGuest("Beaver01GuestUnitData");
            // Up to 600 frames, and in each one every order button present in the view hierarchy
            // is tapped; ?. skips order views that have no button yet.
            for (int i = 0; i < 600 && !scene.game.IsGuestUnlocked("Beaver01GuestUnitData"); i++)
            {
                EngineLoop.RunFrame(0.1f);
                System.Array.ForEach(scene.view.GetComponentsInChildren<UnitViewCompCafeOrderFood>(), order => order.orderFoodButton?.button.onClick.Invoke());
            }
            Assert.True(scene.game.IsGuestUnlocked("Beaver01GuestUnitData"));

            // The screens in front (the intro cutscene, the omelette's ceremony) closed and its unlock chat tapped through, the
            // new guest's info shows; its share button shares the game, and its close closes it.
            while (!(UIOverlayController.instance.GetFrontOverlay() is null or GuestInfoView))
            {
                UIOverlayController.instance.GetFrontOverlay().CloseButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
            }
            // If the loop ended with no overlay, tapping the tutorial bubbles is what brings the
            // guest info up.
            CafeEventsTests.TapBubblesUntil(scene.view.GetSubView<global::Miraren.TravellersCafe.View.Tutorial.TutorialSubView>(), () => UIOverlayController.instance.GetFrontOverlay() is GuestInfoView);
            GuestInfoView info = (GuestInfoView)UIOverlayController.instance.GetFrontOverlay();
            // The share sheet's list of shares is read before the tap, so exactly one more entry
            // is expected after it.
            int shared = NativeShareSheet.Shared.Count;
            info.shareButton.onClick.Invoke();
            Assert.Equal(shared + 1, NativeShareSheet.Shared.Count);
            info.CloseButton.onClick.Invoke();
            Assert.False(info.IsOpen);
        }

        [Fact]
        public void TC_07_KioskPaysItsAcornsBathPaysWholeFlourAndKeepsTheRestAndTheOuthouseShowsItsGuestInside()
        {
            CoreGameScene scene = StartCafe();
            // A guest the routing sends to a kiosk (free once the first tick has found its slot) uses it and pays its five acorns.
            EngineLoop.RunFrame(0.1f);
            // CreateNewGuest is given the any-kiosk dispatch id, the bakery room and a kiosk
            // placement; its return value is looked up as an AI unit.
            AIUnit kioskGuest = scene.ai.GetAIUnit(scene.ai.CreateNewGuest("Rabbit01GuestUnitData", AIDispatchCoreGame.ID_ANY_KIOSK, CoreGameSettings.GetSettings().bakeryRoomId, "BakeryKiosk1Idle", true));
            // Waits up to 600 frames for a pay action to be queued after the kiosk use.
            for (int i = 0; i < 600 && kioskGuest.GetAIActionIndexByType<AIActionPay>() < 0; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            var kioskPay = (AIActionPay)kioskGuest.GetAIActionByIndex(kioskGuest.GetAIActionIndexByType<AIActionPay>());
            Assert.Equal(SpecType.ACORN, kioskPay.rewards[0].specType);
            // dropCount is rounded to an int before it is compared with 5.
            Assert.Equal(5, kioskPay.rewards[0].dropCount.RoundToInt());

            // A guest the routing sends to the bath queues, uses it and pays: 1.2 stored and the bath's flour and a half a use
            // make 2.7, of which 2 are paid and 0.7 kept.
            string campId = CoreGameSettings.GetSettings().campRoomId;
            DecorSlot bath = scene.game.GetDecorSlot("CampBathDecorSlotData");
            // Seeds the bath's stored fractional flour with 1.2 through its data store, under the
            // key the passive use dispatch reads.
            bath.SetDataStoreValue("AIDispatchPassiveUseFlour", new SkyNum(1.2));
            AIUnit guest = scene.ai.GetAIUnit(scene.ai.CreateNewGuest("Rabbit01GuestUnitData", AIDispatchCoreGame.ID_QUEUE_TO_BATH, campId, "CampBathQueue0", true));
            for (int i = 0; i < 600 && guest.GetAIActionIndexByType<AIActionPay>() < 0; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            var pay = (AIActionPay)guest.GetAIActionByIndex(guest.GetAIActionIndexByType<AIActionPay>());
            Assert.Equal(SpecType.FLOUR, pay.rewards[0].specType);
            // Only the whole part is paid: 2 of the 2.7, checked after rounding.
            Assert.Equal(2, pay.rewards[0].dropCount.RoundToInt());
            // The remainder stays in the bath's data store; compared to 3 decimal places, with
            // zero as the default if the key were gone.
            Assert.Equal(0.7, bath.GetDataStoreValue("AIDispatchPassiveUseFlour", SkyNum.Zero).ToDouble(), 3);
            // The paid flour shows up as items grouped as CampBathPay, a dash and the flour type;
            // the loop waits up to 300 frames for at least one.
            for (int i = 0; i < 300 && scene.game.itemsManager.GetItemsByGroupId("CampBathPay-" + SpecType.FLOUR).Count == 0; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.NotEmpty(scene.game.itemsManager.GetItemsByGroupId("CampBathPay-" + SpecType.FLOUR));

            // A guest the routing sends to the outhouse: while it is inside, the outhouse's view shows it in use, until it
            // comes out to pay.
            Animator outhouse = scene.view.GetDecorSlotView("CampOuthouseDecorSlotData").anim;
            AIUnit outhouseGuest = scene.ai.GetAIUnit(scene.ai.CreateNewGuest("Rabbit01GuestUnitData", AIDispatchCoreGame.ID_QUEUE_TO_OUTHOUSE, campId, "CampOuthouseQueue0", true));
            // Waits up to 600 frames until the guest is inside, seen as the UnitStateUsingOuthouse
            // state.
            for (int i = 0; i < 600 && !(outhouseGuest.unit.unitState is UnitStateUsingOuthouse); i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The animator is read one frame after the state is first seen.
            EngineLoop.RunFrame(0.1f);
            Assert.True(outhouse.GetBool("IsUsing"));
            // Waits up to 600 frames for the guest to leave that state, then one more frame before
            // the animator must show it free again.
            for (int i = 0; i < 600 && outhouseGuest.unit.unitState is UnitStateUsingOuthouse; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            EngineLoop.RunFrame(0.1f);
            Assert.False(outhouse.GetBool("IsUsing"));
        }

        [Fact]
        public void TC_17_StaffButtonLockedBelowStarsOpensTheStaffListWhereAStaffIsHiredForItsAcorns()
        {
            // A new player's cafe after the tutorials, which starts with too few stars for the
            // staff button.
            CoreGameScene scene = CafeStoreHudTests.StartNewCafeAfterTutorials();
            StaffManageButtonView button = scene.view.GetSubView<HeadsUpDisplaySubView>().staffManageButton;
            Assert.True(button.lockedIcon.activeSelf);
            // While locked, the tap opens no overlay at all.
            button.button.onClick.Invoke();
            Assert.Null(UIOverlayController.instance.GetFrontOverlay());

            // A new player's farm table and farm menu make two stars; the third table's makes the three that open the list.
            CafeStoreHudTests.BuildDecor(scene, "CafeTable2FarmDecorData");
            CafeStoreHudTests.BuildDecor(scene, "CafeMenuFarmDecorData");
            // Frames of 0.3 s after the builds let the star count and the button's lock icon
            // update.
            EngineLoop.RunFrame(0.3f);
            Assert.True(button.lockedIcon.activeSelf);
            CafeStoreHudTests.BuildDecor(scene, "CafeTable3FarmDecorData");
            EngineLoop.RunFrame(0.3f);
            // The counted stars, rounded, must equal exactly the settings' unlock level, not
            // merely reach it.
            Assert.Equal(CoreGameSettings.GetSettings().staffButtonUnlockStarLvl, scene.game.CountPerkValue(SpecType.Stars).RoundToInt());
            Assert.False(button.lockedIcon.activeSelf);
            button.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            StaffManageView staffList = Assert.IsType<StaffManageView>(UIOverlayController.instance.GetFrontOverlay());

            // The musician's info shows it for hire: the panel's tap with too few acorns hires no one; with its 500 it takes
            // them, and the musician, its hiring chat tapped through, joins the staff.
            staffList.ScrollTo("MusicianStaffUnitData").button.onClick.Invoke();
            StaffInfoView hire = Assert.IsType<StaffInfoView>(UIOverlayController.instance.GetFrontOverlay());
            Assert.True(hire.actionPanel.activeSelf);
            // ModifyResourceCount takes a change rather than a value, so adding 499 minus the
            // current count leaves exactly 499 acorns, one short of the price.
            scene.game.ModifyResourceCount(SpecType.ACORNS, 499 - scene.game.GetResourceCount(SpecType.ACORNS));
            hire.actionPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Null(scene.game.staffManager.Get("MusicianStaffUnitData"));
            // A refused hire keeps the same info view in front and adds no staff.
            Assert.Same(hire, UIOverlayController.instance.GetFrontOverlay());
            // One more acorn makes 500, and the hire that follows spends all of them, leaving 0.
            scene.game.ModifyResourceCount(SpecType.ACORNS, 1);
            hire.actionPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(0, scene.game.GetResourceCount(SpecType.ACORNS));
            // The hiring chat sets a StaffUnlockChat tutorial lock; bubbles are tapped until the
            // AI no longer holds it.
            CafeEventsTests.TapBubblesUntil(scene.view.GetSubView<global::Miraren.TravellersCafe.View.Tutorial.TutorialSubView>(), () => !scene.ai.tutorialAI.IsHaveTutorialLockByType("StaffUnlockChat"));
            Unit musician = scene.game.GetUnitByTemplateId("MusicianStaffUnitData");
            // The hired musician's unit is added to the AI staff dispatch's unit ids.
            Assert.Contains(musician.instanceId, scene.ai.aiStaff.unitIds);
            button.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            staffList = Assert.IsType<StaffManageView>(UIOverlayController.instance.GetFrontOverlay());

            // Each listed staff's cell (the musician's hired now) opens its info with its buffs, and no exception is logged.
            System.IO.StringWriter log = new System.IO.StringWriter();
            System.IO.TextWriter stdout = System.Console.Out;
            System.Console.SetOut(log);
            try
            {
                // Walks every staff id in the settings, hired or not, opening its info and closing
                // it again.
                foreach (string staffId in CoreGameSettings.GetSettings().staffTemplateIds)
                {
                    staffList.ScrollTo(staffId).button.onClick.Invoke();
                    StaffInfoView info = Assert.IsType<StaffInfoView>(UIOverlayController.instance.GetFrontOverlay());
                    Assert.Equal(staffId, info.StaffId);
                    info.closeButton.onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                }
            }
            finally
            {
                // The finally block puts the original console writer back even when an assertion
                // in the loop throws.
                System.Console.SetOut(stdout);
            }
            // Searches the captured output for the word Exception as a plain substring.
            Assert.DoesNotContain("Exception", log.ToString());
        }

        [Fact]
        public void TC_18_HeartsAreXpAndStaffDialogsFoundByStaffId()
        {
            CoreGameScene scene = StartCafe();
            // UnlockStaff returns the Staff record whose level and xp are read below.
            Staff chef = scene.game.UnlockStaff("ChefStaffUnitData");
            // One bread heart is one xp; level 1 needs 5 for level 2, so 7 hearts give level 2 with 2 xp.
            scene.game.GiveStaffXP(chef.staffId, 3);
            Assert.Equal(1, chef.lvl);
            Assert.Equal(3, chef.xp);
            scene.game.GiveStaffXP(chef.staffId, 4);
            Assert.Equal(2, chef.lvl);
            Assert.Equal(2, chef.xp);
            // The dialog lookup by staff id returns the subclass for a known staff id and null for
            // an unknown one.
            Assert.IsType<GardenerDialogData>(DialogData.GetDialogDataByStaffId("GardenerStaffUnitData"));
            Assert.Null(DialogData.GetDialogDataByStaffId("NoSuchStaffUnitData"));
            // The chef has scenes at levels 1 and 2 and none at 3, so the next one after level 2 is later.
            Assert.NotNull(DialogData.GetDialogSequence(DialogData.STAFF_CHEF, 2));
            Assert.Null(DialogData.GetDialogSequence(DialogData.STAFF_CHEF, 3));
            // GetNextDialogLine is expected to name a level above 3, since level 3 has no
            // sequence.
            Assert.True(DialogData.GetNextDialogLine(DialogData.STAFF_CHEF, 2) > 3);
        }

        [Fact]
        public void TC_36_OnlyTheNextLoginRewardCanBeClaimedAndTheSeventhDayIsTheLast()
        {
            CoreGameScene scene = StartCafe();
            string loginRewardId = scene.game.GetLoginRewardId();
            // The second argument of GetLoginReward is passed as true here, and the claimed index
            // is then set straight to 2 to stand for the rewards already claimed.
            scene.game.GetLoginReward(loginRewardId, true).claimedIndex = 2;
            EventDataPool pool = EventDataPool.instance;

            // A claim for index 4 would skip index 3, so the claimed index stays at 2.
            scene.view.ViewEventLoginRewardClaimRequested(pool.GetViewEventLoginRewardClaimRequestedData(loginRewardId, 4));
            Assert.Equal(2, scene.game.GetLoginReward(loginRewardId).claimedIndex);
            // Index 3 directly follows 2 and is accepted.
            scene.view.ViewEventLoginRewardClaimRequested(pool.GetViewEventLoginRewardClaimRequestedData(loginRewardId, 3));
            Assert.Equal(3, scene.game.GetLoginReward(loginRewardId).claimedIndex);

            // Seven items, so the valid indexes run from 0 to 6.
            Assert.Equal(7, LoginRewardData.GetById(loginRewardId).items.Length);
            scene.game.GetLoginReward(loginRewardId).claimedIndex = 6;
            // With index 6 claimed, a claim for index 7 lies past the last item and leaves the
            // index at 6.
            scene.view.ViewEventLoginRewardClaimRequested(pool.GetViewEventLoginRewardClaimRequestedData(loginRewardId, 7));
            Assert.Equal(6, scene.game.GetLoginReward(loginRewardId).claimedIndex);
        }
            [Fact]
        public void TC_04_CookSecondsPickTheCategoryAndALockedGuestGetsItsFavourite()
        {
            // 36 s counts as slow, 20 s as average and 19 s as fast, so the fast-to-average
            // boundary sits between 19 and 20 s.
            Assert.Equal(CafeRecipePickerAI.CookSecCategory.Slow, CafeRecipePickerAI.GetCategoryByCookSec(36));
            Assert.Equal(CafeRecipePickerAI.CookSecCategory.Average, CafeRecipePickerAI.GetCategoryByCookSec(20));
            Assert.Equal(CafeRecipePickerAI.CookSecCategory.Fast, CafeRecipePickerAI.GetCategoryByCookSec(19));
            CoreGameScene scene = StartCafe();
            // Gets the lion's template from the shared unit table.
            var guest = (GuestUnitData)UnitData.GetUnitById("Lion01GuestUnitData");
            // Overwrites its unlock requirements in place with one RecipeID chest naming the stew,
            // which makes the stew its favourite.
            guest.unlockRequirements = new[] { new LootData.Chest(SpecType.RecipeID, 1, "StewRecipeData") };
            // A new picker asked for the lion's template id must return that favourite.
            Assert.Equal("StewRecipeData", new CafeRecipePickerAI().PickRecipe(scene.ai.context, guest.templateId));
        }

        [Fact]
        public void TC_13_TheCraftTapWithIngredientsMissingOpensTheirRefillAndASpeedUpCostsOneGemPerStartedFiftySeconds()
        {
            CoreGameScene scene = StartSanctuary();
            var sanctuary = scene.ai.GetSubController<SanctuaryAISubController>();
            string maker = CoreGameSettings.GetSettings().sanctuaryMaker1DecorSlotId;
            // Tapping the first candy maker must open its candy menu; at the start no slot shows a
            // collect button.
            CandyItemMenuOverlay menu = TapDecor<CandyItemMenuOverlay>(scene, maker);
            Assert.DoesNotContain(menu.slotViews, slot => slot.collectButton.gameObject.activeInHierarchy);
            // With its ingredients missing, the craft tap opens the missing ingredients dialog
            // instead of starting anything.
            menu.craftButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<SanctuaryMissingIngredientsDialog>(UIOverlayController.instance.GetFrontOverlay());
            CraftSlot slot = sanctuary.GetCandyMakerCraftSlots()[0];
            // The maker's first craft slot still holds no item, so nothing was started.
            Assert.Null(slot.craftItemId);

            // Fills the slot by hand with the menu's selected item, craft state 1 and an end 125 s
            // from the server time now.
            slot.SetCraftItemId(menu.SelectedItemId);
            slot.SetCraftState(1);
            slot.SetCraftEndAt(ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() + 125);
            // 125 s left is two full 50 s blocks and one started block, 2.5 rounded up, so the
            // speed-up costs 3 gems.
            Assert.Equal(3, sanctuary.GetInstantCraftGemCost(maker, 0));

            // The choc maker's craft request, with its lollipop in the barn, takes the lollipop and starts the truffle.
            string chocMaker = CoreGameSettings.GetSettings().sanctuaryMaker2DecorSlotId;
            // Puts one lollipop in the barn, and a 0.3 s frame lets the makers see it.
            scene.game.ModifyBarnItemCount("LollipopCandyItemData", 1);
            EngineLoop.RunFrame(0.3f);
            // Raises the queue request as the view would, for the truffle at the second maker.
            scene.view.OnViewEventSanctuaryMakerQueueItemRequested(EventDataPool.instance.GetViewEventSanctuaryMakerQueueItemRequestedData(chocMaker, "TruffleChocItemData"));
            Assert.Equal(0, scene.game.GetBarnItemCount("LollipopCandyItemData"));
            // The lollipop is spent and the second maker's slot state, which must be
            // DecorSlotStateCraft, has the truffle in its first craft slot.
            Assert.Equal("TruffleChocItemData", Assert.IsType<DecorSlotStateCraft>(scene.game.GetDecorSlot(chocMaker).decorSlotState).craftSlots[0].craftItemId);
        }

        [Fact]
        public void TC_14_RefillTimeAddsTheIngredientsTimesAndNothingMissingChargesNothing()
        {
            CoreGameScene scene = StartCafe();
            // Two templates are added to the shared item table for this fact and removed by
            // RemoveTemplates at its end.
            ItemData.Add(new GrowItemData("TestSeedGrowItemData", new LootData.Chest(SpecType.Acorn, 1), 0, 30, new LootData.Chest(SpecType.Acorn, 1)));
            // The test candy costs two of the test seeds.
            ItemData.Add(new CandyItemData("TestCandyItemData", new LootData.Chest(SpecType.Acorn, 1), 0, 60, new[] { new LootData.Chest(SpecType.GrowItem, 2, "TestSeedGrowItemData") }));
            // The expected 120 s comes from the times given to the two templates just added.
            Assert.Equal(120, SanctuaryAISubControllerExtension.GetRefillCostSec("TestCandyItemData"));
            // Two clovers in the barn, so the lollipop lacks nothing.
            scene.game.ModifyBarnItemCount("CloverGrowItemData", 2);
            var cost = ((CraftItemData)ItemData.GetItemById("LollipopCandyItemData")).cost;
            MissingItemResult result = SanctuaryAISubControllerExtension.GetMissingIngredientsAndRefillCost(scene.game, cost, CoreGameSettings.GetSettings().sanctuaryMaker1DecorSlotId);
            Assert.Empty(result.missingItems);
            // With nothing missing the result lists no item and its refill cost rounds to zero.
            Assert.Equal(0, result.refillCost.dropCount.RoundToInt());

            // The refill dialog's tap buys a truffle's missing lollipop into the barn for its gems.
            string chocMaker = CoreGameSettings.GetSettings().sanctuaryMaker2DecorSlotId;
            var truffleCost = ((CraftItemData)ItemData.GetItemById("TruffleChocItemData")).cost;
            // Computes the gem price of the truffle's missing items before buying, so the spend
            // can be checked exactly.
            long refillGems = SanctuaryAISubControllerExtension.GetMissingIngredientsAndRefillCost(scene.game, truffleCost, chocMaker).refillCost.dropCount.RoundToLong();
            // BuyGems gives the scene gems and returns the count to compare against.
            long gems = CafeStoreHudTests.BuyGems(scene);
            // Raises the refill request for the truffle's cost at the choc maker, as the dialog's
            // tap does.
            scene.view.OnViewEventSanctuaryRefillIngredientsRequested(EventDataPool.instance.GetViewEventSanctuaryRefillIngredientsRequestedData(truffleCost, chocMaker));
            Assert.Equal(1, scene.game.GetBarnItemCount("LollipopCandyItemData"));
            // Gems drop by exactly the computed refill price.
            Assert.Equal(gems - refillGems, scene.game.GetResourceCount(SpecType.GEMS));
            StartTests.RemoveTemplates(typeof(ItemData), "TestSeedGrowItemData", "TestCandyItemData");
        }

        [Fact]
        public void TC_15_ThreeItemsAtFiveSellForFifteenAndBadCountsAreRejected()
        {
            CoreGameScene scene = StartSanctuary();
            scene.game.ModifyBarnItemCount("CloverGrowItemData", 3);
            // The acorn count before any sale, for the final comparison.
            long acorns = scene.game.GetResourceCount(SpecType.ACORN);
            EventDataPool pool = EventDataPool.instance;

            // A sale of zero items and a sale of four when only three are held are both refused,
            // so the barn still holds three.
            scene.view.OnViewEventSanctuaryBarnSellItemRequested(pool.GetViewEventSanctuaryBarnSellItemRequestedData("CloverGrowItemData", 0));
            scene.view.OnViewEventSanctuaryBarnSellItemRequested(pool.GetViewEventSanctuaryBarnSellItemRequestedData("CloverGrowItemData", 4));
            Assert.Equal(3, scene.game.GetBarnItemCount("CloverGrowItemData"));

            // Taps the barn decor and opens its item management overlay.
            BarnItemManageOverlay barn = TapDecor<BarnItemManageOverlay>(scene, CoreGameSettings.GetSettings().sanctuaryBarnDecorSlotId);
            // Selects the first item cell, the clovers being the only barn item.
            barn.GetComponentInChildren<BarnItemMenuCellView>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // Two plus taps raise the sell count to all three clovers.
            barn.itemSellView.plusButton.onClick.Invoke();
            barn.itemSellView.plusButton.onClick.Invoke();
            // Tapping the shown sell price sells them; the barn empties at once.
            barn.itemSellView.uiSellPrice.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal(0, scene.game.GetBarnItemCount("CloverGrowItemData"));
            // A hundred frames, 10 s of game time, for the paid acorns to be picked up.
            for (int i = 0; i < 100; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // Three clovers at five acorns each make 15.
            Assert.Equal(acorns + 15, scene.game.GetResourceCount(SpecType.ACORN));
        }

        [Fact]
        public void TC_16_TheHatchTapWithItemsMissingHatchesNothingAndTheRarityQueueIsFourBundlesWithOneRareEachAndOneEpic()
        {
            CoreGameScene scene = StartSanctuary();
            SanctuaryHatchEggOverlay overlay = TapDecor<SanctuaryHatchEggOverlay>(scene, CoreGameSettings.GetSettings().sanctuaryHatchery1DecorSlotId);
            int hatched = 0;
            // Counts each ModelEventFairyEggHatched from here on.
            scene.game.ModelEventFairyEggHatched += data => hatched++;
            // With the egg's items missing, the hatch tap hatches nothing and the overlay stays
            // open.
            overlay.hatchButton.onClick.Invoke();
            Assert.Equal(0, hatched);
            Assert.True(overlay.IsOpen);

            // Builds a new loot queue string, in which C, R and E stand for the three rarity
            // tiers.
            string queue = scene.ai.GetSubController<SanctuaryEggAISubController>().GenerateNewLootString();
            // Between 16 and 20 commons, exactly 4 rares and exactly 1 epic.
            Assert.InRange(queue.Count(c => c == 'C'), 16, 20);
            Assert.Equal(4, queue.Count(c => c == 'R'));
            Assert.Equal(1, queue.Count(c => c == 'E'));

            // With the egg's candy in the barn, the hatch button's request hatches it: the first egg gives Yang's shards.
            string hatchery = CoreGameSettings.GetSettings().sanctuaryHatchery1DecorSlotId;
            // A 0.3 s frame lets the hatchery reach its egg state, whose requirement chests are
            // read next.
            EngineLoop.RunFrame(0.3f);
            LootData.Chest[] req = Assert.IsType<DecorSlotStateEgg>(scene.game.GetDecorSlot(hatchery).decorSlotState).req;
            // Each requirement chest's drop type and rounded count are added to the barn, so every
            // required item is there.
            System.Array.ForEach(req, chest => scene.game.ModifyBarnItemCount(chest.dropType, chest.dropCount.RoundToInt()));
            // Raises the hatch request for the hatchery as the view would.
            scene.view.OnViewEventSanctuaryHatchEggRequested(EventDataPool.instance.GetViewEventSanctuaryHatchEggRequestedData(hatchery));
            for (int i = 0; i < 50; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The hatch uses up everything that was put in the barn.
            Assert.Equal(0, scene.game.GetAllBarnItemCount());
            // The first egg gives exactly the shards a common fairy needs to unlock.
            Assert.Equal(CoreGameSettings.GetSettings().GetFairyShardsToUnlock(FairyUnitData.Rarity.Common), scene.game.CountFairyShards("YangFairyUnitData"));
            // The hatch ceremony shows the shards on its page.
            Assert.NotNull(global::Miraren.UI.MetaUI.UIOverlayController.instance.GetOpenedOverlay<UIChestOpeningView>().CurPage);
        }

        [Fact]
        public void TC_23_APromoteTapFillsTheBarAtZeroEnergyTheCooldownDialogsAdStartsTheAutoPromoteAndEnergyRefillsEvery120Seconds()
        {
            CoreGameScene scene = CafeStoreHudTests.StartCafeAfterTutorials();
            PromoteButtonView promote = scene.view.GetSubView<HeadsUpDisplaySubView>().promoteButton;
            // With no promoter hired, the tap fills the Promote resource above zero.
            promote.button.onClick.Invoke();
            Assert.True(scene.game.GetResourceCount(SpecType.Promote) > 0);

            Staff promoter = scene.game.UnlockStaff("PromoterStaffUnitData");
            // One frame after the hire so the promoter's buff is running before the entrance's
            // data is set.
            EngineLoop.RunFrame(0.1f);
            DecorSlot entrance = scene.game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId);
            // Sets the entrance's energy to zero and its last use to now, so no energy has
            // refilled yet.
            entrance.SetDataStoreValue("PROMOTE_CUR_ENERGY", 0);
            entrance.SetDataStoreValue("PROMOTE_LAST_USED_ENERGY_AT", ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
            // With no energy, the tap opens the cooldown dialog.
            promote.button.onClick.Invoke();
            PromoteCooldownDialog dialog = Assert.IsType<PromoteCooldownDialog>(UIOverlayController.instance.GetFrontOverlay());
            dialog.watchAdsButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.False(dialog.IsOpen);
            // After the ad, the promoter buff reports seconds left on the ad's auto promote.
            Assert.True(((BuffPromoter)BuffLibrary.GetBuffById("BuffPromoter")).GetWatchAdAutoPromoteSecLeft(promoter) > 0);

            entrance.SetDataStoreValue("PROMOTE_CUR_ENERGY", 0);
            // Last use 300 s ago: at one energy per 120 s that is two whole refills, with 60 s
            // into the third.
            entrance.SetDataStoreValue("PROMOTE_LAST_USED_ENERGY_AT", ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - 300);
            Assert.Equal(2, PromoteSubControllerExtension.GetCurEnergy(scene.game));
            // The next energy is 120 minus 60 s away; 59 allows for a second passing between the
            // data write and the read.
            Assert.InRange(PromoteSubControllerExtension.GetNextEnergySec(scene.game), 59, 60);
        }

        [Fact]
        public void TC_25_SkipAllAdsCountsDownToZeroAndAnAdClaimSkipsTheAdWhileItRunsOrForATicket()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // Only the last basic tutorial is marked complete here.
            scene.game.tutorialManager.SetTutorialComplete(settings.lastBasicTutorialId);
            scene.game.UnlockStaff("PromoterStaffUnitData");
            DecorSlot truck = scene.game.GetDecorSlot(settings.cafeTruckDecorSlotId);
            // The truck's tip jar tapped and claimed with an ad: the log of the claim, which is paid.
            string ClaimTipsWithAd()
            {
                // Puts 120 acorns in the truck's tips cache under the acorn key, then runs a 1.1 s
                // frame so the jar shows them.
                truck.SetDataStoreValue(CoreGameExtension.GetDataKeyTipsCache(SpecType.ACORN), 120L);
                EngineLoop.RunFrame(1.1f);
                scene.view.GetDecorSlotView(truck.templateId).GetDecorViewComp<DecorViewCompCafeTips>().tipsButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                CafeTipsClaimView claim = Assert.IsType<CafeTipsClaimView>(UIOverlayController.instance.GetFrontOverlay());
                string log = StartTests.Log(() =>
                {
                    claim.claimWithAdsButton.onClick.Invoke();
                    for (int i = 0; i < 20; i++)
                    {
                        EngineLoop.RunFrame(0.1f);
                    }
                });
                // Every claim must empty the jar, however it was paid.
                Assert.Equal(0, scene.game.GetTotalTips(SpecType.ACORN));
                return log;
            }
            // The log line written when an ad is attempted; its presence in the captured log means
            // an ad was shown.
            const string adShown = "[SkyAdsSubManagerExt].ShowAd Attempt";

            // With two skip tickets the claim spends one and shows no ad.
            scene.game.ModifyResourceCount(SpecType.W_Aticket, 2 - scene.game.GetResourceCount(SpecType.W_Aticket));
            Assert.DoesNotContain(adShown, ClaimTipsWithAd());
            // The ad-free claim spends one ticket, leaving one.
            Assert.Equal(1, scene.game.GetResourceCount(SpecType.W_Aticket));

            // The ad-skip shelf's hour of skipping all ads, bought in the store (approved in the app store): its loot shown and
            // the store closed, the HUD shows its badge, and while its seconds remain, no ad and no ticket spent.
            Assert.False(BuffSkipAdsBySec.IsSkipAllAds(scene.game));
            try
            {
                // The hook approves only the skip-all-ads product id; the finally block clears it
                // so no other purchase is approved later.
                UnityEngine.Purchasing.StoreController.testApprovePurchase = id => id == "cafe.skip_all_ads";
                // Opens the store at the IAP offer named SkipAllAds3600 and presses its button.
                CafeStoreHudTests.OpenStoreAtOffer(scene, SkySpecialOfferType.IAP, "SkipAllAds3600").button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
            }
            finally
            {
                UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
            }
            Assert.True(BuffSkipAdsBySec.IsSkipAllAds(scene.game));
            // Screen taps continue until the store is the front overlay again, after the loot is
            // shown.
            CafeProgressionTests.TapScreenUntil(() => UIOverlayController.instance.GetFrontOverlay() is StoreOverlay);
            Assert.IsType<StoreOverlay>(UIOverlayController.instance.GetFrontOverlay()).CloseButton.onClick.Invoke();
            // The HUD anchor where the buff's badge appears.
            UIAnchor badge = scene.view.GetSubView<HeadsUpDisplaySubView>().anchorBuffNotify;
            // Up to 100 frames for the cutscene to reach the front.
            for (int i = 0; i < 100 && !(UIOverlayController.instance.GetFrontOverlay() is CutscenesOverlay); i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The intro cutscene, which has come meanwhile, skipped.
            Assert.IsType<CutscenesOverlay>(UIOverlayController.instance.GetFrontOverlay()).skipButton.onClick.Invoke();
            for (int i = 0; i < 10; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The badge anchor holds an active child while skipping is on.
            Assert.True(badge.hasChild && badge.child.gameObject.activeSelf);
            // During the skip time the claim shows no ad and spends no ticket, so one ticket is
            // still held.
            Assert.DoesNotContain(adShown, ClaimTipsWithAd());
            Assert.Equal(1, scene.game.GetResourceCount(SpecType.W_Aticket));
            Staff promoter = scene.game.staffManager.Get("PromoterStaffUnitData");
            // 370 frames of 10 s run 3700 s, past the hour the purchase gives.
            for (int i = 0; i < 370; i++)
            {
                EngineLoop.RunFrame(10f);
            }
            Assert.False(BuffSkipAdsBySec.IsSkipAllAds(scene.game));
            // Once expired, the promoter's stored end reads zero; -1 is only the default for a
            // missing value.
            Assert.Equal(0f, promoter.GetDataValue("BuffPromoter.SkipAllAdsUnixSec", -1f));
            // With the skip time over, the badge is gone.
            Assert.False(badge.hasChild);

            // With neither, the ad plays.
            scene.game.ModifyResourceCount(SpecType.W_Aticket, -1);
            Assert.Contains(adShown, ClaimTipsWithAd());
        }

        [Fact]
        public void TC_25_TheLionMetInPlayDropsAnAdSkipTicketAsItPaysForAUse()
        {
            CoreGameScene scene = StartSanctuary();
            // The lion orders the omelette, which the player learns from the menu; then plays on (orders taken, pickups tapped)
            // until a ticket is picked up: the one the lion dropped as it paid for its first use of a facility.
            TapDecor<CafeMenuView>(scene, CoreGameSettings.GetSettings().cafeMenuDecorSlotId).ScrollTo("OmeletteRecipeData").button.onClick.Invoke();
            Assert.IsType<CafeMenuRecipeView>(UIOverlayController.instance.GetFrontOverlay()).learnButton.onClick.Invoke();
            // Each dropped item is recorded with its payer's template id, group id, properties and
            // reward type.
            System.Collections.Generic.List<(string payer, string groupId, Item.ItemProperty prop, SpecType type)> drops = new System.Collections.Generic.List<(string, string, Item.ItemProperty, SpecType)>();
            // The payer is null when the drop's originator is not a Unit.
            scene.game.ModelEventItemDropped += data => drops.Add(((data.originator as Unit)?.templateId, data.item.groupId, data.item.prop, data.item.reward.specType));
            long tickets = scene.game.GetResourceCount(SpecType.W_Aticket);
            // Plays on until the ticket count rises.
            CafeStoreHudTests.PlayOnUntil(scene, () => scene.game.GetResourceCount(SpecType.W_Aticket) > tickets);
            // Exactly one ticket is gained.
            Assert.Equal(tickets + 1, scene.game.GetResourceCount(SpecType.W_Aticket));
            // Single fails unless exactly one recorded drop was a ticket.
            var ticket = Assert.Single(drops, drop => drop.type == SpecType.W_Aticket);
            Assert.Equal("Lion01GuestUnitData", ticket.payer);
            // The same payer also dropped a USABLE item whose group id shares the ticket's part
            // before the first dash, so both came from the same facility.
            Assert.Contains(drops, drop => drop.payer == ticket.payer && drop.prop.HasFlag(Item.ItemProperty.USABLE) && drop.groupId.Split('-')[0] == ticket.groupId.Split('-')[0]);
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_28_RecipePriceIsAcornsPerSecondTimesCookSecondsTheMenuAlertWaitsForTheTutorialAndTheLearnButtonForTheStars()
        {
            CoreGameScene scene = StartCafe();
            CafeRecipeData pancake = CafeRecipeData.GetRecipeById("PancakeRecipeData");
            // Acorns per second times the recipe's cook seconds, rounded, is the price the recipe
            // must sell for.
            long expected = (scene.game.GetAcornsPerSecByRecipeId(pancake.templateId) * pancake.cookSec).RoundToInt();
            Assert.True(expected > 0);
            Assert.Equal(expected, scene.game.GetRecipeSellPrice(pancake.templateId).dropCount.RoundToLong());

            // The menu's alert (a recipe can be unlocked: the omelette needs no stars) stays hidden until the basic tutorial is done.
            Assert.Contains(CafeRecipeData.GetAllRecipes(), recipe => scene.game.IsCanUnlockRecipe(recipe.templateId));
            DecorViewCompCafeMenuAlert alert = scene.view.GetDecorSlotView(CoreGameSettings.GetSettings().cafeMenuDecorSlotId).GetDecorViewComp<DecorViewCompCafeMenuAlert>();
            // Twelve frames of 0.1 s; the alert's anchor still holds nothing because the basic
            // tutorial is not done.
            for (int i = 0; i < 12; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.False(alert.anchorAlert.IsHaveChild);
            // Marking the last basic tutorial complete is what lets the alert show within the next
            // 12 frames.
            scene.game.tutorialManager.SetTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId);
            for (int i = 0; i < 12; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.True(alert.anchorAlert.IsHaveChild);

            // The stew's learn button learns nothing below its 30 stars (a new player's farm menu gives one); in the built cafe, whose
            // bought decors give 20 stars each, it learns the stew.
            foreach (bool isBuilt in new[] { false, true })
            {
                scene = isBuilt ? CafeStoreHudTests.StartCafeAfterTutorials() : CafeStoreHudTests.StartNewCafeAfterTutorials();
                TutorialAISubController.controllers.ForEach(tutorial => scene.game.tutorialManager.SetTutorialComplete(tutorial.GetTutorialId()));
                if (!isBuilt)
                {
                    CafeStoreHudTests.BuildDecor(scene, "CafeMenuFarmDecorData");
                }
                TapDecor<CafeMenuView>(scene, CoreGameSettings.GetSettings().cafeMenuDecorSlotId).ScrollTo("StewRecipeData").button.onClick.Invoke();
                Assert.IsType<CafeMenuRecipeView>(UIOverlayController.instance.GetFrontOverlay()).learnButton.onClick.Invoke();
                // The stew is learned only in the built cafe.
                Assert.Equal(isBuilt, scene.game.IsRecipeUnlocked("StewRecipeData"));
            }
        }
            [Fact]
        public void TC_12_TheGrowButtonPlantsTheSeedTwoHundredFiftySecondsLeftCostFiveGemsAndAFullPotRefusesSeeds()
        {
            CoreGameScene scene = StartSanctuary();
            string pot = CoreGameSettings.GetSettings().sanctuaryPot1DecorSlotId;
            // A hundred acorns are added before the seed is planted.
            scene.game.ModifyResourceCount(SpecType.ACORN, 100);
            GrowItemMenuOverlay menu = TapDecor<GrowItemMenuOverlay>(scene, pot);
            // The pot's menu starts with the clover selected.
            Assert.Equal("CloverGrowItemData", menu.SelectedItemId);
            menu.growButton.onClick.Invoke();
            var pots = scene.ai.GetSubController<SanctuaryPotAISubController>();
            // Moves the growth start 50 s back, leaving 250 s of a 300 s growth.
            SanctuaryPotAISubControllerExtension.SetPotGrowingStartAt(scene.game.GetDecorSlot(pot), ServerTimeSubManager.serverTimeUtc.AddSeconds(-50));
            // 250 s is five blocks of 50 s, so the instant grow costs five gems.
            Assert.Equal(5, pots.GetInstantGrowGemCost(pot));
            // A pot already growing refuses another seed by throwing UnityException.
            Assert.Throws<UnityException>(() => pots.GrowItem(pot, "CloverGrowItemData"));

            // Grown, the pot's tap harvests one to three clovers into the barn.
            SanctuaryPotAISubControllerExtension.SetPotGrowingStartAt(scene.game.GetDecorSlot(pot), ServerTimeSubManager.serverTimeUtc.AddSeconds(-300));
            EngineLoop.RunFrame(0.3f);
            scene.view.GetDecorSlotView(pot).selectableObj.onClick.Invoke();
            EngineLoop.RunFrame(0.3f);
            // The harvest gives between one and three clovers.
            Assert.InRange(scene.game.GetBarnItemCount("CloverGrowItemData"), 1, 3);
        }

        [Fact]
        public void TC_21_IcebreakerMakesTwoShovelsIn400Minutes()
        {
            // StartTests.Run runs the body and returns its output as a string, which is searched
            // after the run.
            string output = StartTests.Run(() =>
            {
                CoreGameScene scene = StartCafe();
                CoreGameSettings settings = CoreGameSettings.GetSettings();
                scene.game.UnlockRoom(settings.sanctuaryRoomId);
                // The gardener is also hired so that the claim's effect on it can be checked
                // below.
                Staff icebreaker = scene.game.UnlockStaff("IcebreakerStaffUnitData");
                scene.game.UnlockStaff("GardenerStaffUnitData");
                EngineLoop.RunFrame(0.1f);
                // The icebreaker's last use is set 400 minutes back, and a frame later its unit is
                // waiting to pay.
                icebreaker.SetDataValue("BuffIcebreaker.lastUsedUnix", ServerTimeSubManager.serverTimeUtc.AddMinutes(-400).ToUnixTimeSeconds());
                EngineLoop.RunFrame(0.1f);
                Unit unit = scene.game.GetUnitByTemplateId("IcebreakerStaffUnitData");
                var state = Assert.IsType<UnitStateIcebreakerWaitToPay>(unit.unitState);
                // 400 minutes yield two shovels, at 180 minutes each as the next fact traces.
                Assert.Equal(2, state.spadeCount);

                // Tapping the icebreaker's unit opens the camp tips claim.
                scene.view.GetUnitView(unit.GetInstanceId()).GetSelectButton().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.IsType<CampTipsClaimView>(global::Miraren.UI.MetaUI.UIOverlayController.instance.GetFrontOverlay());
                // Sixty frames, 6 s of game time, after which the gardener's unit must be in the
                // sanctuary room.
                for (int frame = 0; frame < 60; frame++)
                    EngineLoop.RunFrame(0.1f);
                Assert.Equal(settings.sanctuaryRoomId, scene.game.GetRoomByUnit(scene.game.GetUnitByTemplateId("GardenerStaffUnitData")).templateId);
            });
            // The output must show the gardener's buff being created and no exception.
            Assert.Contains("Creating Buff: Miraren.TravellersCafe.Buff.BuffGardener", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TC_21_AnAdClaimPaysTwiceTheShovelsAndKeepsTheProgressTowardTheNext()
        {
            CoreGameScene scene = StartCafe();
            scene.game.UnlockRoom(CoreGameSettings.GetSettings().sanctuaryRoomId);
            Staff icebreaker = scene.game.UnlockStaff("IcebreakerStaffUnitData");
            EngineLoop.RunFrame(0.1f);
            // Kept in a variable so the clock's new value can be checked against it.
            long madeFrom = ServerTimeSubManager.serverTimeUtc.AddMinutes(-400).ToUnixTimeSeconds();
            icebreaker.SetDataValue("BuffIcebreaker.lastUsedUnix", madeFrom);
            EngineLoop.RunFrame(0.1f);
            Unit unit = scene.game.GetUnitByTemplateId("IcebreakerStaffUnitData");
            Assert.Equal(2, Assert.IsType<UnitStateIcebreakerWaitToPay>(unit.unitState).spadeCount);
            // The spade count before the claim.
            long spades = scene.game.GetResourceCount(SpecType.Spade);

            // The player claims the two shovels with an ad: four are paid, and the clock moves on by the two made (180
            // minutes each), so the 40 minutes toward the third are kept.
            scene.view.GetUnitView(unit.GetInstanceId()).GetSelectButton().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<CampTipsClaimView>(UIOverlayController.instance.GetFrontOverlay()).claimWithAdsButton.onClick.Invoke();
            // Waits up to 100 frames for the spade count to change after the ad.
            for (int i = 0; i < 100 && scene.game.GetResourceCount(SpecType.Spade) == spades; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.Equal(spades + 4, scene.game.GetResourceCount(SpecType.Spade));
            // Two shovels at 180 minutes each move the clock by 360 minutes, 360 × 60 = 21600 s
            // past the old value.
            Assert.Equal(madeFrom + 360 * 60, icebreaker.GetDataValue("BuffIcebreaker.lastUsedUnix", 0L));
            EngineLoop.Reset();
        }
            [Fact]
        public void TC_11_UnlockableFairySetsTheFenceAlertAndTwoUnlockTapsTakeTheShardsOnce()
        {
            CoreGameScene scene = StartSanctuary();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // The shards a common fairy needs for its first level, read from the settings' list.
            int need = settings.fairyShardsToNextLvlCommon[0];
            // One shard more than needed, so one is left over if the shards are taken only once.
            scene.game.ModifyFairyShardCount("YangFairyUnitData", need + 1);
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // Five frames later, the sanctuary fence's slot state is the fairy alert.
            Assert.IsType<DecorSlotStateFairyAlert>(scene.game.GetDecorSlot(settings.sanctuaryFenceDecorSlotId).decorSlotState);

            FairyManageOverlay roster = TapDecor<FairyManageOverlay>(scene, settings.sanctuaryFenceDecorSlotId);
            roster.scroller.ScrollTo("YangFairyUnitData").button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            FairyInfoView info = Assert.IsType<FairyInfoView>(UIOverlayController.instance.GetFrontOverlay());
            // Two taps on the upgrade: the fairy is unlocked, and only need shards are taken,
            // leaving exactly one.
            info.upgradeButton.onClick.Invoke();
            info.upgradeButton.onClick.Invoke();
            Assert.NotNull(scene.game.fairyManager.GetFairy("YangFairyUnitData"));
            Assert.Equal(1, scene.game.CountFairyShards("YangFairyUnitData"));

            // The unlocked fairy flies about the sanctuary: it gets a wander leg to the fairies' wander point.
            for (int i = 0; i < 10; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            AIUnit fairy = scene.ai.GetAIUnit(scene.game.GetUnitByTemplateId("YangFairyUnitData").instanceId);
            // After ten frames the fairy's action list holds an AIActionWait.
            Assert.True(fairy.GetAIActionIndexByType<AIActionWait>() >= 0);
        }

        [Fact]
        public void AFairysShardBarLosesTheLevelUpColourOnceItsShardsFallShort()
        {
            EngineLoop.Reset();
            // Builds a FairyUnitInfoLevel by hand with its bar, fill image and level-up colour,
            // with no scene behind it.
            FairyUnitInfoLevel level = new GameObject("Level").AddComponent<FairyUnitInfoLevel>();
            level.shardsBar = new GameObject("Bar").AddComponent<global::Miraren.UI.UIProgressBar>();
            level.fillImage = new GameObject("Fill").AddComponent<UnityEngine.UI.Image>();
            level.canLevelUpFillColor = Color.red;
            // The bar's maximum is 10; ten shards reach it, so the fill takes the level-up colour.
            level.shardsBar.UpdateMaxValue(0, 10, true);
            level.SetShardCount(10, true);
            Assert.Equal(Color.red, level.fillImage.color);

            // Four shards fall short of the maximum, so the fill must lose that colour.
            level.SetShardCount(4, true);

            Assert.NotEqual(Color.red, level.fillImage.color);
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_10_ALoneUnlockedFairyNapsOnceItHasBeenAwakeAWhile()
        {
            CoreGameScene scene = StartSanctuary();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // Exactly the shards the fairy needs, then the upgrade below unlocks it.
            scene.game.ModifyFairyShardCount("YangFairyUnitData", settings.fairyShardsToNextLvlCommon[0]);
            EngineLoop.RunFrame(0.1f);
            FairyManageOverlay roster = TapDecor<FairyManageOverlay>(scene, settings.sanctuaryFenceDecorSlotId);
            roster.scroller.ScrollTo("YangFairyUnitData").button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<FairyInfoView>(UIOverlayController.instance.GetFrontOverlay()).upgradeButton.onClick.Invoke();
            AIUnit fairy = null;
            // ?. with >= gives false while the fairy is not found yet, so the loop keeps going
            // until the fairy has an awake action, for at most 100 frames.
            for (int i = 0; i < 100 && !(fairy?.GetAIActionIndexByType<AIActionFairyAwake>() >= 0); i++)
            {
                EngineLoop.RunFrame(0.1f);
                // Looks up by -1 while the fairy's unit does not exist.
                fairy = scene.ai.GetAIUnit(scene.game.GetUnitByTemplateId("YangFairyUnitData")?.instanceId ?? -1);
            }

            // A minute on, the fairy that woke when it came has been awake long enough to nap after its flights.
            System.TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
            try
            {
                // Moving server time a minute on makes the fairy's awake time long enough.
                global::Miraren.ServerTimeSubManager.serverOffset += System.TimeSpan.FromMinutes(1);
                // Up to 1200 frames, 120 s of game time, for a sleep action to appear.
                for (int i = 0; i < 1200 && fairy.GetAIActionIndexByType<AIActionFairySleep>() < 0; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                Assert.True(fairy.GetAIActionIndexByType<AIActionFairySleep>() >= 0);
            }
            finally
            {
                global::Miraren.ServerTimeSubManager.serverOffset = offset;
            }
        }

        [Fact]
        public void TC_24_AutoPromoteCostsTheMultiplierTimesTwentyGems()
        {
            // The auto promote's gem price is the config multiplier times 20.
            LootData.Chest cost = PromoteSubControllerExtension.GetIAPAutoPromoteCost();
            Assert.Equal(SpecType.GEMS, cost.specType);
            Assert.Equal(ConfigUtil.GetPromoteGemMul() * 20, cost.dropCount.RoundToInt());
        }
            [Fact]
        public void TC_19_GrantedSkinIsEquippedOnceAndANullSkinUnequips()
        {
            CoreGameScene scene = StartCafe();
            Staff chef = scene.game.UnlockStaff("ChefStaffUnitData");
            EngineLoop.RunFrame(0.1f);
            // An UNLOCK_SKIN chest for the chef's gentleman skin.
            var skin = new LootData.Chest(SpecType.UNLOCK_SKIN, 1, "ChefGentlemanSkinData");
            // The first grant adds the skin, equips it on the chef and gives no shards.
            scene.game.GrantLoot(skin);
            Assert.NotNull(scene.game.skinsManager.GetSkin("ChefGentlemanSkinData"));
            Assert.Equal("ChefGentlemanSkinData", chef.skinId);
            Assert.Equal(0, scene.game.CountSkinShards("ChefGentlemanSkinData"));

            // A null skin id unequips the chef.
            scene.game.EquipSkin(chef.staffId, null);
            Assert.Null(chef.skinId);
            // Granting the same skin again gives no shards and does not equip it again.
            scene.game.GrantLoot(skin);
            Assert.Equal(0, scene.game.CountSkinShards("ChefGentlemanSkinData"));
            Assert.Null(chef.skinId);

            // The chef's info lists each of its skins once; the gentleman's cell opens its info, whose equip button equips it.
            scene.view.GetSubView<HeadsUpDisplaySubView>().staffManageButton.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<StaffManageView>(UIOverlayController.instance.GetFrontOverlay()).ScrollTo(chef.staffId).button.onClick.Invoke();
            StaffInfoView info = Assert.IsType<StaffInfoView>(UIOverlayController.instance.GetFrontOverlay());
            // The skin list's count equals the chef's skins, and the Distinct count equals the
            // list's count, so each skin is listed once.
            Assert.Equal(SkinData.GetSkinsByStaffId(chef.staffId).Count, info.skinScroller.SkinIds.Count);
            Assert.Equal(info.skinScroller.SkinIds.Distinct().Count(), info.skinScroller.SkinIds.Count);
            info.skinScroller.ScrollTo("ChefGentlemanSkinData").button.onClick.Invoke();
            // The skin info's equip button is what equips the skin again.
            Assert.IsType<SkinInfoView>(UIOverlayController.instance.GetFrontOverlay()).equipButton.onClick.Invoke();
            Assert.Equal("ChefGentlemanSkinData", chef.skinId);
        }
            [Fact]
        public void TC_05_LongSkippedGuestsWeighMoreAndLimitedTimeGuestsTriple()
        {
            CoreGameScene scene = StartCafe();
            GuestsManager guests = scene.game.guestsManager;
            // From the start, a guest asked for comes in as the next of the initial list.
            EngineLoop.RunFrame(0.1f);
            // The count of guests summoned so far, which is also the index of the next one in the
            // initial list.
            int summoned = guests.numGuestsSummoned;
            // A guest asked for is summoned within the next frame.
            scene.ai.QueueGuest();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(summoned + 1, guests.numGuestsSummoned);
            Assert.NotNull(scene.game.GetUnitByTemplateId(CoreGameSettings.GetSettings().initialGuestList[summoned]));
            // Setting the count to the list's length puts the picker past the initial list.
            guests.numGuestsSummoned = CoreGameSettings.GetSettings().initialGuestList.Length;
            // A limited-time guest template is added for this fact and removed at its end.
            UnitData.Add(new LimitedTimeGuestUnitData("SailorRheaGuestUnitData", 2f, 5));
            // Four unlocked guests: n = 1.25, so one skipped 3 times weighs 0.1 + 1.25^3 - 1 = 1.053 and the others 0.1.
            int picksOfSkipped = 0;
            int picksOfLimited = 0;
            for (int i = 0; i < 4000; i++)
            {
                // Each iteration sets the unlocked guests, the count to the next new guest and the
                // skip history again, so each pick starts from the same state.
                guests.unlockedGuests = new System.Collections.Generic.HashSet<int> { 1, 2, 3, 4 };
                guests.numToNextNewGuest = 10;
                guests.guestLastPicked.Clear();
                // Guest 2 has been skipped three times; its pick is counted as
                // Beaver01GuestUnitData.
                guests.guestLastPicked[2] = 3;
                string picked = GuestManagerAIController.PickNextGuest(scene.ai.context, false);
                // 1.053 out of 1.053 + 0.3 is about 0.778, the share the range below checks.
                picksOfSkipped += picked == "Beaver01GuestUnitData" ? 1 : 0;
                // Guest 4 swapped for a limited-time guest just picked: it weighs 3 x 0.1, 0.3 of 1.553.
                guests.unlockedGuests = new System.Collections.Generic.HashSet<int> { 1, 2, 3, 5 };
                guests.guestLastPicked.Clear();
                guests.guestLastPicked[2] = 3;
                // 0.3 out of 1.553 is about 0.193, the limited guest's expected share.
                picksOfLimited += GuestManagerAIController.PickNextGuest(scene.ai.context, false) == "SailorRheaGuestUnitData" ? 1 : 0;
            }
            // 4000 picks each; the ranges allow for random spread around 0.778 and 0.193.
            Assert.InRange(picksOfSkipped / 4000.0, 0.75, 0.81);
            Assert.InRange(picksOfLimited / 4000.0, 0.16, 0.21);
            StartTests.RemoveTemplates(typeof(UnitData), "SailorRheaGuestUnitData");
        }

        [Fact]
        public void TC_08_NoCamperBeforeFirstCamperAResumedStayKeepsTheEarlierEndAndATapOnTheTentPaysItsSpade()
        {
            CoreGameScene scene = StartCafe();
            // The first tent's camp dispatch, whose unit ids list the campers.
            AIDispatchCamp tent = scene.ai.aiCoreGame.aiDispatchCamp1;
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // Before the FirstCamper tutorial is done, five frames bring no camper.
            Assert.Empty(tent.unitIds);

            scene.game.tutorialManager.SetTutorialComplete("FirstCamper");
            DecorSlot slot = scene.game.GetDecorSlot("CampTent1DecorSlotData");
            // Stores a camper template and an end 100 s from now in the tent's data, as a stay
            // that was under way.
            slot.SetDataStoreValue("AIDispatchCamp.camperUnitTemplate", "Rabbit01GuestUnitData");
            System.DateTimeOffset storedEnd = ServerTimeSubManager.serverTimeUtc.AddSeconds(100);
            AIDispatchCamp.SetDecorSlotCampUntil(slot, storedEnd);
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // Single fails unless the tent has exactly one camper.
            AIUnit camper = scene.ai.GetAIUnit(Assert.Single(tent.unitIds));
            Assert.Equal("Rabbit01GuestUnitData", camper.unit.templateId);
            var camp = (AIActionCamp)camper.GetAIActionByIndex(camper.GetAIActionIndexByType<AIActionCamp>());
            // The resumed stay keeps the stored end, compared in whole seconds.
            Assert.Equal(storedEnd.ToUnixTimeSeconds(), camp.endAt.ToUnixTimeSeconds());

            // Once the stay is over, a tap on the tent has the camper pay the shipped tent's spade.
            long spades = scene.game.GetResourceCount(SpecType.SPADE);
            // Moving server time 101 s on puts it past the stored end.
            global::Miraren.ServerTimeSubManager.serverOffset += System.TimeSpan.FromSeconds(101);
            // Waits up to 30 frames for the camper to wait for payment.
            for (int i = 0; i < 30 && !(camper.unit.unitState is UnitStateCampWaitToPay); i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            SelectableObject tentView = scene.view.GetDecorSlotView(slot.templateId).selectableObj;
            // A press and a release on the tent's view is the tap.
            tentView.OnPointerDown();
            tentView.OnPointerUp();
            for (int i = 0; i < 10; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The offset is taken back by the same 101 s.
            global::Miraren.ServerTimeSubManager.serverOffset -= System.TimeSpan.FromSeconds(101);
            Assert.Equal(spades + 1, scene.game.GetResourceCount(SpecType.SPADE));
        }
            [Fact]
        public void TC_09_UnlockedPetsWanderAndStayAwakeAfter15SecondsWithChance085()
        {
            CoreGameScene scene = StartCafe();
            // Unlocks both pets at index 0, and one frame later the pets dispatch holds two units.
            scene.game.UnlockPet("CafePetUnitData", 0);
            scene.game.UnlockPet("CampPetUnitData", 0);
            EngineLoop.RunFrame(0.1f);
            AIDispatchPets pets = scene.ai.aiPets;
            Assert.Equal(2, pets.unitIds.Count);
            long petId = scene.game.GetUnitByTemplateId("CafePetUnitData").instanceId;
            AIUnit pet = scene.ai.GetAIUnit(petId);
            // The cafe pet has actions queued.
            Assert.True(pet.IsHaveActions());

            // Awake for 15 s: sleepiness 0.15 on the curve, so the next cycle stays awake 85% of the time.
            var states = System.Array.ConvertAll(new[] { "awakeSinceMS", "asleepSinceMS", "awakeToSleepSinceMS", "asleepToAwakeSinceMS" },
                name => (System.Collections.Generic.Dictionary<long, long>)typeof(AIDispatchPets).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(pets));
            int stayedAwake = 0;
            for (int i = 0; i < 3000; i++)
            {
                // Removes the pet's entry from all four dictionaries, then marks it awake since
                // 15000 ms ago, so each trial starts awake for 15 s.
                System.Array.ForEach(states, state => state.Remove(petId));
                states[0][petId] = ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds() - 15000;
                // Clears the pet's actions and runs the dispatch's update directly, so each trial
                // makes one fresh choice.
                pet.ClearAiAction();
                pets.OnUpdate10FPS(scene.ai.context, 0.1f);
                stayedAwake += pet.GetAIActionIndexByType<AIActionFairyAwake>() >= 0 ? 1 : 0;
            }
            // 3000 trials; the range allows for spread around 0.85.
            Assert.InRange(stayedAwake / 3000.0, 0.82, 0.88);

            // During its event, each pet pop-up offer is built from its pet's data.
            foreach (var offer in SkyOfferController.GetAllControllers().OfType<SkyOfferEventPopupController>().Where(offer => offer.GetType().Name.Contains("Pet0")))
            {
                // Gives the live event manager a season of each offer's supported event type, with
                // a start of 0 and the given end, so the offer can be generated.
                scene.game.liveEventManager.liveEventSeasonData = new LiveEventSeasonData(new LiveEventDefData { id = "TestEvent", eventType = offer.GetSupportedEventType(), startAt = 0, endAt = 2000000000 });
                Assert.NotNull(offer.Generate(scene.game));
            }
        }
            [Fact]
        public void TC_10_FairyVisitDropStartsAt11PercentAndRisesByPoint9PerMiss()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // A fairy template with the acorn drop buff on visit, added for this fact and removed
            // at its end.
            UnitData.Add(new FairyUnitData("AcornFairyUnitData", 1f, "BuffFairyOnVisitDropAcornCommon", FairyUnitData.Rarity.Common, 0));
            scene.game.UnlockRoom(settings.sanctuaryRoomId);
            scene.game.ModifyFairyShardCount("AcornFairyUnitData", settings.fairyShardsToNextLvlCommon[0]);
            // The fairy is unlocked with exactly the shards it needs, and its unit joins the fairy
            // dispatch.
            scene.game.UnlockFairy("AcornFairyUnitData");
            Unit fairy = scene.game.GetUnitByTemplateId("AcornFairyUnitData");
            Assert.Contains(fairy.instanceId, scene.ai.aiFairy.unitIds);

            Buff buff = BuffLibrary.GetBuffById("BuffFairyOnVisitDropAcornCommon");
            // Reads the buff's private curChance field through reflection; it holds a Fix64, which
            // is cast to double.
            var curChance = typeof(BuffFairyOnVisitDropLoot).GetField("curChance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Room sanctuary = scene.game.GetRoomByTemplateId(settings.sanctuaryRoomId);
            int hits = 0, misses = 0;
            // Up to 200 guests, stopping once at least one hit and two misses have been seen.
            for (int i = 0; i < 200 && (hits == 0 || misses < 2); i++)
            {
                double before = (double)(FixMath.NET.Fix64)curChance.GetValue(buff);
                // Each new rabbit entering the sanctuary is one visit, and the chance is read
                // before and after it.
                sanctuary.UnitEnterRoom(scene.game.CreateUnit("Rabbit01GuestUnitData"));
                double after = (double)(FixMath.NET.Fix64)curChance.GetValue(buff);
                // A hit is a drop in the chance, or the chance staying at 0.11 when it was already
                // there; after a hit it is back to 0.11.
                if (after < before || System.Math.Abs(after - 0.11) < 1e-6 && before == after)
                {
                    hits++;
                    Assert.Equal(0.11, after, 4);
                }
                else
                {
                    misses++;
                    // A miss raises the chance by 0.009, compared to 4 decimal places.
                    Assert.Equal(before + 0.009, after, 4);
                }
            }
            Assert.True(hits > 0 && misses > 1);
            StartTests.RemoveTemplates(typeof(UnitData), "AcornFairyUnitData");
        }
            [Fact]
        public void TC_20_WaiterRests360SecondsWithBonusAndBakerOddsGrowAfterAMiss()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // Waiter and baker templates are added for this fact and removed at its end.
            var waiterData = new StaffUnitData("WaiterStaffUnitData", 2f, "BuffWaiter", settings.cafeRoomId, settings.cafeEntrancePlacementId);
            // A level bonus of 0.2 on the waiter's rest seconds.
            waiterData.bonusesByLvl.Add(new[] { new LootData.Chest(SpecType.WaiterStaffUnitData_VariableRestSecBonus, 0.2d) });
            UnitData.Add(waiterData);
            UnitData.Add(new StaffUnitData("BakerStaffUnitData", 2f, "BuffBaker", settings.cafeRoomId, settings.cafeEntrancePlacementId));
            Staff waiter = scene.game.UnlockStaff("WaiterStaffUnitData");
            Staff baker = scene.game.UnlockStaff("BakerStaffUnitData");
            AIUnit guest = AddGuest(scene);
            // The guest ordered 10 s ago, and one frame later it is in the ordering state.
            guest.AddAiAction(new AIActionOrderFood("PancakeRecipeData", ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - 10));
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<UnitStateOrderingFood>(guest.unit.unitState);

            // One guest left in the batch: serving it starts the rest, 300 s x (1 + 0.2).
            waiter.SetDataValue("BuffWaiter.numGuestsLeft", 1);
            // One guest left in the batch and no wait before the next auto order.
            waiter.SetDataValue("BuffWaiter.autoOrderNext", 0f);
            EngineLoop.RunFrame(0.1f);
            // Seconds from now until the auto order cooldown ends.
            long restSec = waiter.GetDataValue("BuffWaiter.autoOrderCDUnix", 0L) - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // 300 × 1.2 = 360 s; 359 allows for a second passing between the write and the read.
            Assert.InRange(restSec, 359, 360);

            // The baker adds hearts with odds 1.0322^(misses + 1) - 1: 3.2% at first, 6.5% after one miss.
            int[] hits = new int[2];
            // misses 0 gives 1.0322 - 1 = 0.0322; misses 1 gives 1.0322² - 1 ≈ 0.0654.
            for (int misses = 0; misses < 2; misses++)
            {
                for (int i = 0; i < 20000; i++)
                {
                    // The miss streak is set again before every bread, so each roll starts from
                    // the same streak.
                    baker.SetDataValue("BuffBaker.MissStreak", misses);
                    // A bread whose bonus is above zero counts as a hit.
                    hits[misses] += BreadGenerator.Generate(scene.ai.context, 20).bonus > 0 ? 1 : 0;
                }
            }
            // 20000 rolls each; the ranges allow for spread around 3.2% and 6.5%.
            Assert.InRange(hits[0] / 20000.0, 0.028, 0.037);
            Assert.InRange(hits[1] / 20000.0, 0.060, 0.071);
            StartTests.RemoveTemplates(typeof(UnitData), "WaiterStaffUnitData", "BakerStaffUnitData");
        }
            [Fact]
        public void TC_20_TheSailorAndTheSalesmanDropFlourTipsWhenGuestsPayAtTheBoatAndAKiosk()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            scene.game.UnlockRoom(settings.bakeryRoomId);
            scene.game.UnlockStaff("SailorStaffUnitData");
            scene.game.UnlockStaff("SalesmanStaffUnitData");
            // Their first tick ends their rest: their boosts run; then guests the routing sends to the boat and a kiosk use them and pay there.
            EngineLoop.RunFrame(0.1f);
            // Sends a rabbit to the boat and a beaver to the first kiosk, in the bakery.
            scene.ai.CreateNewGuest("Rabbit01GuestUnitData", AIDispatchCoreGame.ID_QUEUE_TO_BAKERY_BOAT, settings.bakeryRoomId, "BakeryBoatIdle", true);
            scene.ai.CreateNewGuest("Beaver01GuestUnitData", AIDispatchCoreGame.ID_ANY_KIOSK, settings.bakeryRoomId, "BakeryKiosk1Idle", true);
            // Waits up to 600 frames until both the sailor's and the salesman's flour tips exist.
            for (int i = 0; i < 600 && (scene.game.itemsManager.GetItemsByGroupId("SailorTips-" + SpecType.FLOUR).Count == 0 || scene.game.itemsManager.GetItemsByGroupId("SalesmanTips-" + SpecType.FLOUR).Count == 0); i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // Single fails unless exactly one sailor tip item exists.
            Assert.Equal(SpecType.FLOUR, Assert.Single(scene.game.itemsManager.GetItemsByGroupId("SailorTips-" + SpecType.FLOUR)).reward.specType);
            // The salesman's first level tips 5 flour.
            Assert.Equal(5, Assert.Single(scene.game.itemsManager.GetItemsByGroupId("SalesmanTips-" + SpecType.FLOUR)).reward.dropCount.RoundToInt());
            // The accountant, hired by its info's panel, picks up the acorns the guests pay (its pickups name them coins).
            Assert.IsType<CutscenesOverlay>(UIOverlayController.instance.GetFrontOverlay()).skipButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            scene.view.GetSubView<HeadsUpDisplaySubView>().staffManageButton.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // Opens the staff list and the accountant's info, and presses its action panel to hire
            // it.
            Assert.IsType<StaffManageView>(UIOverlayController.instance.GetFrontOverlay()).ScrollTo(StaffUnitData.ACCOUNTANT_ID).button.onClick.Invoke();
            Assert.IsType<StaffInfoView>(UIOverlayController.instance.GetFrontOverlay()).actionPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // Taps the hiring chat until its StaffUnlockChat lock is gone.
            CafeEventsTests.TapBubblesUntil(scene.view.GetSubView<global::Miraren.TravellersCafe.View.Tutorial.TutorialSubView>(), () => !scene.ai.tutorialAI.IsHaveTutorialLockByType("StaffUnlockChat"));
            long acorns = scene.game.GetResourceCount(SpecType.ACORNS);
            // Waits up to 1200 frames, 120 s of game time, for the acorn count to rise.
            for (int i = 0; i < 1200 && scene.game.GetResourceCount(SpecType.ACORNS) == acorns; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.True(scene.game.GetResourceCount(SpecType.ACORNS) > acorns);
        }
            [Fact]
        public void TC_26_TipsCountWholeMinutesAnAdClaimMultipliesAndTheFirstRabbitsFirstPayTipsThreeTimesMore()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            scene.game.tutorialManager.SetTutorialComplete(settings.lastBasicTutorialId);
            DecorSlot truck = scene.game.GetDecorSlot(settings.cafeTruckDecorSlotId);

            // The shipped truck gathers 5 acorns a minute: 150 s: two whole minutes give 10, the other 30 s carry over.
            truck.lastActivateAt = ServerTimeSubManager.serverTimeUtc.AddSeconds(-150);
            // Reading the total counts the two whole minutes, 2 × 5 = 10.
            Assert.Equal(10, scene.game.GetTotalTips(SpecType.ACORN));
            // Reading the total moves the last activation on by those 120 s, so about 30 s remain;
            // the range allows for the time the call takes.
            Assert.InRange((ServerTimeSubManager.serverTimeUtc - truck.lastActivateAt).TotalSeconds, 29.5, 31);

            // The truck's tip jar shows the 120 on its decor view; its tap opens the claim, claimed with an ad.
            truck.SetDataStoreValue(CoreGameExtension.GetDataKeyTipsCache(SpecType.ACORN), 120L);
            long acorns = scene.game.GetResourceCount(SpecType.ACORN);
            EngineLoop.RunFrame(1.1f);
            DecorViewCompCafeTips jar = scene.view.GetDecorSlotView(truck.templateId).GetDecorViewComp<DecorViewCompCafeTips>();
            Assert.Equal(120, jar.tipsButton.uiTips.Chest.dropCount.RoundToInt());
            jar.tipsButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.IsType<CafeTipsClaimView>(global::Miraren.UI.MetaUI.UIOverlayController.instance.GetFrontOverlay()).claimWithAdsButton.onClick.Invoke();
            // Captures the log of the 100 frames, 10 s, after the ad claim.
            string log = StartTests.Log(() =>
            {
                for (int i = 0; i < 100; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
            });
            Assert.DoesNotContain("Exception", log);
            // The ad claim pays 300 acorns for the jar's 120, and the jar is left empty.
            Assert.Equal(acorns + 300, scene.game.GetResourceCount(SpecType.ACORN));
            Assert.Equal(0, scene.game.GetTotalTips(SpecType.ACORN));

            // The first rabbit's extra tips: the first of them served while it is not met yet (this one or one the cafe let in),
            // its order tapped, tips its dish's pay three times more.
            System.Collections.Generic.List<(TemplateObject payer, Item item)> paid = new System.Collections.Generic.List<(TemplateObject, Item)>();
            // Records only the drops whose originator has the first rabbit's template id, each
            // with its originator and item.
            scene.game.ModelEventItemDropped += data => paid.AddRange(data.originator?.templateId == "Rabbit01GuestUnitData" ? new[] { (data.originator, data.item) } : new (TemplateObject, Item)[0]);
            scene.ai.CreateNewGuest("Rabbit01GuestUnitData");
            // Plays up to 900 frames, tapping every order button, until three STAGING items have
            // dropped.
            for (int i = 0; i < 900 && paid.Count(pay => pay.item.prop == Item.ItemProperty.STAGING) < 3; i++)
            {
                EngineLoop.RunFrame(0.1f);
                System.Array.ForEach(scene.view.GetComponentsInChildren<UnitViewCompCafeOrderFood>(), order => order.orderFoodButton?.button.onClick.Invoke());
            }
            // STAGING items are the tips; the first one's payer is the rabbit whose tips are
            // checked.
            var tips = paid.Where(pay => pay.item.prop == Item.ItemProperty.STAGING).ToArray();
            // The same payer's RECIPE item is the dish's pay.
            Item dish = paid.First(pay => pay.payer == tips[0].payer && pay.item.prop == Item.ItemProperty.RECIPE).item;
            // Three tips from that payer, each equal to the dish's pay.
            Assert.Equal(3, tips.Count(tip => tip.payer == tips[0].payer && tip.item.reward.dropCount == dish.reward.dropCount));
        }
            [Fact]
        public void TC_27_TwentyFiveFlourAtTenBakeTwiceAndAnAdBakeMakesOneBread()
        {
            // From the start: past the basic tutorials, the bakery unlocked and its tutorial, which shows the oven's slot in the
            // build list, done, a tap on the oven's spot, no oven built, does nothing.
            CoreGameScene fresh = CafeEventsTests.TapThroughTheBasicTutorials();
            var tutorialView = fresh.view.GetSubView<global::Miraren.TravellersCafe.View.Tutorial.TutorialSubView>();
            fresh.view.GetSubView<RoomsSubView>().roomScroller.rightButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            fresh.view.GetSubView<RoomsSubView>().GetRoomViewByTemplateId(CoreGameSettings.GetSettings().bakeryRoomId).roomLockView.unlockButton.onClick.Invoke();
            // Taps bubbles until the upgrade button is the tutorial's input target.
            CafeEventsTests.TapBubblesUntil(tutorialView, () => fresh.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button.GetComponent<global::Miraren.UI.SelectiveInputTarget>() != null);
            CafeEventsTests.TapTutorialTarget(() => fresh.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button);
            // The build list is scrolled to the oven's slot and its button tapped.
            CafeEventsTests.TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView)?.ScrollTo("BakeryOvenDecorSlotData")?.button);
            CafeEventsTests.TapBubblesUntil(tutorialView, () => fresh.game.tutorialManager.IsTutorialComplete("ShowOven"));
            CafeEventsTests.TapTutorialTarget(() => fresh.view.GetDecorSlotView(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId).selectableObj);
            // With no oven built, the tap opens no overlay.
            Assert.Null(UIOverlayController.instance.GetFrontOverlay());

            // A second scene, with all tutorials done, for the baking checks.
            CoreGameScene scene = StartCafe();
            TutorialAISubController.controllers.ForEach(c => scene.game.tutorialManager.SetTutorialComplete(c.GetTutorialId()));
            DecorSlot ovenSlot = scene.game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId);
            // Adds a perk to the oven decor's template allowing two bakes at once.
            DecorData.GetDecorById(ovenSlot.curDecorId).perks.Add(new LootData.Chest(SpecType.PERK_BAKE_MULTIPLE_TIMES_UNLOCK, 2));
            // Clearing the partial perk cache makes the game count the perk just added.
            scene.game.partialPerkCache.Clear();
            // Leaves exactly 25 flour.
            scene.game.ModifyResourceCount(SpecType.FLOUR, 25 - scene.game.GetResourceCount(SpecType.FLOUR));
            // The oven's alert shows it can bake, and a tap on the oven's decor view opens the oven.
            EngineLoop.RunFrame(0.1f);
            DecorView ovenView = scene.view.GetDecorSlotView(ovenSlot.templateId);
            // The oven's alert shows its bake icon.
            Assert.True(ovenView.GetDecorViewComp<DecorViewCompBakeryOvenAlert>().iconInstance.GetComponent<BakeryOvenAlert>().bakeIcon.activeSelf);
            ovenView.selectableObj.onClick.Invoke();
            BakeryBakeBreadView oven = Assert.IsType<BakeryBakeBreadView>(global::Miraren.UI.MetaUI.UIOverlayController.instance.GetFrontOverlay());
            EngineLoop.RunFrame(0.1f);

            // Two bakes at 10 flour each fit in 25 and are allowed by the perk.
            Assert.Equal(2, scene.game.CalcNumTimesToBake());
            oven.bakeButton.onClick.Invoke();
            Assert.Equal(2, oven.bakedBreads.Length);
            // 25 - 20 leaves 5 flour.
            Assert.Equal(5, scene.game.GetResourceCount(SpecType.FLOUR));

            Assert.True(scene.game.GetNumWatchAdsToBake() > 0);
            // The ad bake makes exactly one bread, for 3 in all.
            Assert.Single(scene.ai.BakeBread(true));
            Assert.Equal(3, scene.game.CountBreads());
            // A bake quality below the fewest hearts any bread has still bakes that bread.
            Assert.Equal(BreadData.GetAllBreadSortedByHearts()[0].templateId, BreadDynamicLootTable.TestRoll(SkyNumUtil.Percent(50), new RandomUtil.Generator(1)));
            // The bake view's cost shows the flour's icon and the two bakes' 20 flour.
            Assert.Equal("Icon_Flour", SharedMiscTests.AssertShowsReward(oven.uiBakeCost.GetComponentInChildren<UIChestInfo>(), new LootData.Chest(SpecType.FLOUR, 20)).rndr.sprite.spriteName);
            EngineLoop.Reset();
        }
        [Fact]
        public void WhileTheBakedBreadsWaitToBeCollectedATapOnTheBakeButtonSpendsNoFlour()
        {
            CoreGameScene scene = StartCafe();
            TutorialAISubController.controllers.ForEach(c => scene.game.tutorialManager.SetTutorialComplete(c.GetTutorialId()));
            // Leaves exactly 100 flour.
            scene.game.ModifyResourceCount(SpecType.FLOUR, 100 - scene.game.GetResourceCount(SpecType.FLOUR));
            EngineLoop.RunFrame(0.1f);
            scene.view.GetDecorSlotView(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId).selectableObj.onClick.Invoke();
            BakeryBakeBreadView oven = Assert.IsType<BakeryBakeBreadView>(UIOverlayController.instance.GetFrontOverlay());
            EngineLoop.RunFrame(0.1f);
            oven.bakeButton.onClick.Invoke();
            // Up to 300 frames, tapping the tap button whenever it shows, until the collect button
            // is active.
            for (int i = 0; i < 300 && !oven.collectBreadButton.gameObject.activeSelf; i++)
            {
                if (oven.tapButton.gameObject.activeSelf)
                {
                    oven.tapButton.onClick.Invoke();
                }
                EngineLoop.RunFrame(0.1f);
            }
            Assert.True(oven.collectBreadButton.gameObject.activeSelf);

            long flour = scene.game.GetResourceCount(SpecType.FLOUR);
            int breads = scene.game.CountBreads();
            // OnPointerClick, unlike onClick.Invoke, goes through the Unity button's own click
            // handling, which only fires onClick when the button is active and interactable.
            oven.bakeButton.GetComponent<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            Assert.Equal(flour, scene.game.GetResourceCount(SpecType.FLOUR));
            // Neither flour nor bread count changes.
            Assert.Equal(breads, scene.game.CountBreads());
            EngineLoop.Reset();
        }
            [Fact]
        public void TheFirstThreeBreadsAreFixedThenTheOvensBakeQualityRollsTheFourth()
        {
            CoreGameScene scene = StartCafe();
            // Clearing the shared generator lets the bakes below start from the first bread.
            BreadGenerator.instance = null;
            // Leaves exactly 40 flour for four bakes.
            scene.game.ModifyResourceCount(SpecType.FLOUR, 40 - scene.game.GetResourceCount(SpecType.FLOUR));
            // Four bakes, each making exactly one bread.
            string[] breadIds = Enumerable.Range(0, 4).Select(_ => scene.ai.BakeBread(false).Single().breadId).ToArray();

            Assert.Equal(new[] { "RollBreadData", "RollBreadData", "LoafBreadData" }, breadIds.Take(3));
            // The last roll used a loot table whose bake quality is 20.
            Assert.Equal(20, BreadGenerator.instance.lastUseLootTable.bakeQuality.RoundToInt());
            // The fourth bread is any known bread.
            Assert.NotNull(BreadData.GetBreadById(breadIds[3]));
        }
            [Fact]
        public void AWatchedAdRunsTheStaffAdHookAndTheSeerDropsAcorns()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            for (int i = 0; i < 3; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            CoreGameScene scene = StartTests.StartBuiltCafe();
            // A seer template with its buff in the camp room, added for this fact and removed at
            // its end.
            UnitData.Add(new StaffUnitData("SeerStaffUnitData", 2f, "BuffSeer", CoreGameSettings.GetSettings().campRoomId, "CampSeerPickup"));
            scene.game.UnlockStaff("SeerStaffUnitData");
            EngineLoop.RunFrame(0.1f);
            bool watched = false;
            // The watch callback records whether the ad was watched.
            scene.ai.WatchAd("SeerTest", global::Miraren.Ads.SkyAdsCategory.None, isWatched => watched = isWatched);
            EngineLoop.RunFrame(0.1f);
            Assert.True(watched);
            // Single fails unless exactly one item's group id starts with SeerReward.
            Item reward = Assert.Single(scene.game.itemsManager.items.Values, item => item.groupId.StartsWith("SeerReward"));
            // The seer drops 300 acorns.
            Assert.Equal((SpecType.ACORN, 300L), (reward.reward.specType, reward.reward.dropCount.RoundToLong()));
            StartTests.RemoveTemplates(typeof(UnitData), "SeerStaffUnitData");
            EngineLoop.Reset();
        }
    }
}
