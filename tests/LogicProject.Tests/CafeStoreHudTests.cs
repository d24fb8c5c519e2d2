/*
 * Drives the cafe game without a screen, as a player would, to test its HUD, store, tutorial
 * monitor, popup offers, notifications and analytics. Each test presses buttons through their
 * onClick handlers and advances time with EngineLoop.RunFrame. Start helpers build a scene: a
 * built cafe, a cafe with the tutorials done, or a new player's cafe. Play helpers step frames
 * while tapping speech bubbles, closing overlays, taking orders and collecting items, and cap
 * their loops so a condition that never holds ends in a failing assertion rather than a hang.
 * Tests change shared static state (the server clock offset, the purchase-approval hook,
 * Console.Out and the tutorial controller list) and mostly end with EngineLoop.Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Miraren;
using Miraren.Account;
using Miraren.Ads;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using CoreGameSettings = Miraren.CoreGameSettings;

namespace LogicProject.Tests
{
    /// <summary>
    /// Other test classes reuse the internal static helpers here as building blocks, so changing a
    /// helper's taps or frame counts changes those tests too.
    /// </summary>
    public class CafeStoreHudTests
    {
        static CoreGameScene StartCafe()
        {
            // The loop is reset before anything is created, so objects from an earlier test are
            // not stepped with this scene.
            EngineLoop.Reset();
            // The MetaManager object is created before the cafe scene starts, so the meta-side
            // sub-managers and overlay views the tests reach later are already in place.
            new GameObject("MetaManager").AddComponent<MetaManager>();
            return StartTests.StartBuiltCafe();
        }

        /// <summary>
        /// The start with the basic tutorials behind the player, so the monitor runs none of the chained ones.
        /// </summary>
        internal static CoreGameScene StartCafeAfterTutorials()
        {
            CoreGameScene scene = StartCafe();
            // The current tutorial is cleared first so no chained tutorial id stays current; then
            // the last basic tutorial is marked complete.
            scene.game.tutorialManager.SetCurTutorial("None");
            scene.game.tutorialManager.SetTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId);
            return scene;
        }

        /// <summary>
        /// A new player's cafe (no decor built, no stars) with every tutorial behind the player, and so the first tutorial's
        /// guest met.
        /// </summary>
        internal static CoreGameScene StartNewCafeAfterTutorials()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            CoreGameScene scene = StartTests.NewCafeScene();
            scene.game.tutorialManager.SetCurTutorial("None");
            // Every registered controller's id is marked complete, which covers the soft guides as
            // well as the chained tutorials, so none of them is left pending.
            TutorialAISubController.controllers.ForEach(tutorial => scene.game.tutorialManager.SetTutorialComplete(tutorial.GetTutorialId()));
            scene.game.guestsManager.UnlockGuest("CampingRabbitGuestUnitData");
            return scene;
        }

        static T GetSubController<T>(CoreGameScene scene) where T : CoreGameAISubController
        {
            // A thin wrapper over the AI's own lookup, kept so tests can name just the
            // sub-controller type.
            return scene.ai.GetSubController<T>();
        }

        /// <summary>
        /// Builds the decor as the player does: the HUD's build button, its slot's cell, the decor picked, the buy button and the
        /// build list closed.
        /// </summary>
        internal static void BuildDecor(CoreGameScene scene, string decorId)
        {
            // The slot id comes from the decor's data, so callers need only the decor id.
            DecorPurchaseView purchaseView = OpenDecorList(scene, DecorData.GetDecorById(decorId).decorSlotId);
            purchaseView.SelectDecor(decorId);
            // The buy button is followed by a frame so the purchase is processed before the unlock
            // is checked.
            purchaseView.buyButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.True(scene.game.IsDecorUnlocked(decorId));
            // After the buy, the build list is in front again; its close is tapped and one more
            // frame lets the close take effect before the caller taps anything else.
            Assert.IsType<DecorUpgradeView>(UIOverlayController.instance.GetFrontOverlay()).CloseButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
        }

        /// <summary>
        /// Opens a slot's decor list as the player does: the HUD's build button and the slot's cell in the build list.
        /// </summary>
        internal static DecorPurchaseView OpenDecorList(CoreGameScene scene, string decorSlotId)
        {
            // Each tap is followed by a 0.1 s frame so the overlay it opens is in front before
            // GetFrontOverlay is read.
            scene.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // ScrollTo brings the slot's cell into view and returns it; pressing its button opens
            // that slot's purchase view. IsType fails the test if another overlay is in front.
            Assert.IsType<DecorUpgradeView>(UIOverlayController.instance.GetFrontOverlay()).ScrollTo(decorSlotId).button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            return Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay());
        }

        static TutorialAISubController GetTutorial(string tutorialId)
        {
            // List.Find returns null for an id no registered controller has, so an unregistered
            // tutorial yields null here.
            return TutorialAISubController.controllers.Find(c => c.GetTutorialId() == tutorialId);
        }

        /// <summary>
        /// Plays on after the basic tutorials as a new player does (bubbles tapped, screens closed, the angry-guest tutorial
        /// tapped through, orders taken and pickups tapped) until the acorns are earned.
        /// </summary>
        internal static void EarnAcorns(CoreGameScene scene, long acorns)
        {
            // The condition also needs no overlay in front, so the caller's next tap (for example
            // the HUD's build button) is not blocked by an open screen.
            PlayOnUntil(scene, () => scene.game.GetResourceCount(SpecType.ACORNS) >= acorns && UIOverlayController.instance.GetFrontOverlay() == null);
            // PlayOnUntil stops silently at its cap, so the amount is asserted here.
            Assert.True(scene.game.GetResourceCount(SpecType.ACORNS) >= acorns);
        }

        /// <summary>
        /// Plays on as EarnAcorns does, for up to 300 s, until the condition holds.
        /// </summary>
        internal static void PlayOnUntil(CoreGameScene scene, Func<bool> condition)
        {
            TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
            // Each pass runs one 0.1 s frame through PlayOn, so 3000 passes give the 300 s cap.
            // The condition is checked before every pass, so a condition that already holds runs
            // no frame.
            for (int i = 0; i < 3000 && !condition(); i++)
            {
                // The angry-guest tutorial is handed to its own tap-through only while the full
                // bubble shows, some unit is angry and that tutorial is not yet complete;
                // otherwise the bubble would be tapped like any other.
                if (tutorialView.fullSpeechBubble.isDisplayed && scene.game.GetAllUnits().Exists(u => u.unitState is UnitStateAngry) && !scene.game.tutorialManager.IsTutorialComplete(TutorialAIAngryGuestSubController.TUTORIAL_ID))
                {
                    CafeEventsTests.TapThroughTheAngryGuest(scene);
                }
                // PlayOn taps a showing bubble or, failing that, closes whatever overlay is in
                // front, since every overlay passes the UIOverlay type check.
                PlayOn(scene, typeof(UIOverlay));
                // The AI units are copied into a list before searching. At most one ordering guest
                // is tapped per pass, the first one found.
                AIUnit ordering = new List<AIUnit>(scene.ai.unitInstanceToAiUnit.Values).Find(u => u.GetCurAction() is AIActionOrderFood);
                if (ordering != null)
                {
                    scene.view.GetUnitView(ordering.unit.GetInstanceId()).GetSelectButton().onClick.Invoke();
                }
                // The items are copied before the loop because tapping an item can collect it and
                // change the dictionary being walked; items with no view are skipped by the
                // null-conditional.
                foreach (Item item in new List<Item>(scene.game.itemsManager.items.Values))
                {
                    scene.view.GetItemView(item.GetInstanceId())?.GetSelectButton().onClick.Invoke();
                }
            }
        }

        [Fact]
        public void TC_57_PlayedOnTheStoreAlertWaitsForTheFourthTablesPerkOfFifty()
        {
            CoreGameScene scene = CafeEventsTests.TapThroughTheBasicTutorials();
            StoreButtonView storeButton = scene.view.GetSubView<HeadsUpDisplaySubView>().storeButton;
            EarnAcorns(scene, 100);
            // With 100 acorns earned but no fourth table, the store button's offer alert is still
            // empty.
            Assert.False(storeButton.anchorOfferAvailable.hasChild);
            BuildDecor(scene, "CafeTable4Decor");
            // Up to 50 PlayOn frames (5 s of game time) are allowed for the alert to appear after
            // the table is built.
            for (int i = 0; i < 50 && !storeButton.anchorOfferAvailable.hasChild; i++)
            {
                PlayOn(scene, typeof(UIOverlay));
            }
            Assert.True(storeButton.anchorOfferAvailable.hasChild);
            EngineLoop.Reset();
        }

        [Fact]
        public void DailyOffersPutSoldOutLast()
        {
            CoreGameScene scene = StartCafeAfterTutorials();
            // Two of the seasonal offers are marked bought directly through their controllers,
            // with no store flow.
            SkyOfferController.GetControllerByOfferId(SkyOfferSeasonalChefController.OFFER_ID).OnOfferPurchased(scene.game);
            SkyOfferController.GetControllerByOfferId(SkyOfferSeasonalIcebreakerController.OFFER_ID).OnOfferPurchased(scene.game);
            // One 4-per-second update lets the special-offers controller rebuild the seasonal list
            // before it is read.
            GetSubController<SpecialOffersAISubController>(scene).OnUpdateFourFPS();
            // The unbought baker offer must come first, then the two bought offers in the order
            // they were bought.
            Assert.Equal(new[] { SkyOfferSeasonalBakerController.OFFER_ID, SkyOfferSeasonalChefController.OFFER_ID, SkyOfferSeasonalIcebreakerController.OFFER_ID },
                scene.game.generalStoreManager.seasonalOffers.ConvertAll(s => s.id));
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_58_NoPopupBeforeTheFourthTablesBuyCoinsPerkThenTwelveHourStarterPacksThenThePromoterDJSkinWhoseBuyGivesTwoMoreAdAutoPromotes()
        {
            CoreGameScene scene = CafeEventsTests.TapThroughTheBasicTutorials();
            EarnAcorns(scene, 100);
            // No popup offer exists before the fourth table is built.
            Assert.Null(scene.game.generalStoreManager.popupOffer);

            BuildDecor(scene, "CafeTable4Decor");
            SkyOfferPopupOverlay overlay = PlayUntilPopup(scene);
            // No event runs, so its time-limited guests did not come among the new guests (their how-to-play in front).
            Assert.DoesNotContain(scene.game.GetAllUnits(), unit => unit.templateId.StartsWith("TimeLimited"));
            SkySpecialOfferSet popup = scene.game.generalStoreManager.popupOffer;
            Assert.Equal(SkyOfferPopupStarter01Controller.OFFER_ID, popup.id);
            // The starter pack's window, end minus start, must be exactly 12 hours.
            Assert.Equal(TimeSpan.FromHours(12), popup.end - popup.start);
            // The overlay shows the very offer set the store manager holds, not a copy.
            Assert.Same(popup, overlay.OfferSet);

            // The clock offset is saved so the finally block can undo the jumps below for later
            // tests.
            TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
            try
            {
                // Each starter pack closed, and closed again as its last chance once its 12 h have run out, the promoter DJ
                // skin's offer shows: its bonus line has the ad auto-promotes now (the config's 4) and with the skin (its 2 more).
                for (int i = 0; i < 2; i++)
                {
                    overlay.CloseButton.onClick.Invoke();
                    // Moving the server clock 12 hours on makes the closed starter pack run out,
                    // so the next popup is its last-chance showing.
                    global::Miraren.ServerTimeSubManager.serverOffset += TimeSpan.FromHours(12);
                    overlay = PlayUntilPopup(scene);
                    Assert.True(overlay.IsLastChance);
                    overlay.CloseButton.onClick.Invoke();
                    overlay = PlayUntilPopup(scene);
                }
                // After two rounds of showing, closing and last-chance closing, the third popup is
                // the promoter skin offer.
                Assert.Equal(SkyOfferPopupPromoterLowController.OFFER_ID, overlay.OfferSet.id);
                SkySpecialOffer offer = overlay.OfferSet.offerRows[0].offers[0];
                Assert.Equal(offer.desc.ToString(), overlay.offerView.descText.text);
                // The description's second parameter is a localized string whose own parameters
                // carry the two auto-promote counts.
                Assert.Equal(new object[] { 4, 6 }, ((StringParamLoc)offer.desc.parameters[1]).parameters);

                // Bought (approved in the app store), the promoter wears the skin, and six ads start its dance.
                try
                {
                    // Every purchase id is approved while the buy runs; the hook is reset in
                    // finally so later purchases in this process are not approved by default.
                    UnityEngine.Purchasing.StoreController.testApprovePurchase = id => true;
                    overlay.offerView.button.onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                }
                finally
                {
                    UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
                }
                // A completed purchase closes its popup.
                Assert.False(overlay.isOpen);
                Assert.Equal("PromoterDJSkinData", scene.game.staffManager.Get("PromoterStaffUnitData").skinId);
                int ads = 0;
                // Each call watches one ad and lets its dance finish; the loop ends when the
                // auto-promote screen offers no more ads.
                while (AutoPromoteWithAnAd(scene))
                {
                    ads++;
                }
                Assert.Equal(6, ads);
            }
            finally
            {
                global::Miraren.ServerTimeSubManager.serverOffset = offset;
                EngineLoop.Reset();
            }
        }

        /// <summary>
        /// Plays on (the clock past the promoter's cooldown) until the promoter waits for a tap, taps it and, where its
        /// auto-promote screen offers an ad, watches it and plays on (a second a frame) until the dance ends; false (the screen
        /// closed) where it offers none.
        /// </summary>
        static bool AutoPromoteWithAnAd(CoreGameScene scene)
        {
            Unit promoter = scene.game.GetUnitByTemplateId("PromoterStaffUnitData");
            // The clock moves 1 minute on for each call, so the promoter can come off its cooldown
            // between ads.
            global::Miraren.ServerTimeSubManager.serverOffset += TimeSpan.FromMinutes(1);
            // The wait also needs no overlay in front, so the tap on the promoter reaches its unit
            // view.
            PlayOnUntil(scene, () => promoter.unitState is UnitStatePromoterWaitForClick && UIOverlayController.instance.GetFrontOverlay() == null);
            scene.view.GetUnitView(promoter.GetInstanceId()).GetSelectButton().onClick.Invoke();
            // One frame lets the auto-promote screen open before it is read.
            EngineLoop.RunFrame(0.1f);
            StaffPromoterAutoPromoteView view = Assert.IsType<StaffPromoterAutoPromoteView>(UIOverlayController.instance.GetFrontOverlay());
            // An inactive watch-ads button means no ads are left: the screen is closed and false
            // ends the caller's loop.
            if (!view.watchAdsButton.gameObject.activeSelf)
            {
                view.CloseButton.onClick.Invoke();
                return false;
            }
            view.watchAdsButton.onClick.Invoke();
            // The ad's reward starts the dance; this waits until the promoter is dancing.
            PlayOnUntil(scene, () => promoter.unitState is UnitStatePromoterDance);
            // Each pass runs a 0.1 s PlayOn frame and a 1 s frame, so up to 300 passes allow about
            // 330 s for the dance to end.
            for (int i = 0; i < 300 && promoter.unitState is UnitStatePromoterDance; i++)
            {
                PlayOn(scene, typeof(UIOverlay));
                EngineLoop.RunFrame(1f);
            }
            return true;
        }

        [Fact]
        public void TC_70_TheMonitorRunsTheTutorialWhoseIdIsCurrentAndOnDoneSetsTheNext()
        {
            CoreGameScene scene = StartCafe();
            // In a fresh cafe the intro cutscenes are the current tutorial and trigger, while the
            // first-guest tutorial does not yet.
            Assert.True(GetTutorial("IntroCutscenes").IsTrigger(scene.ai.context));
            Assert.False(GetTutorial("FirstGuest").IsTrigger(scene.ai.context));
            EngineLoop.RunFrame(0.1f);
            // One frame is enough for the monitor to start a tutorial coroutine.
            Assert.NotNull(scene.ai.tutorialAI.tutorialCoroutine);

            scene.game.tutorialManager.SetCurTutorial("Stars");
            Assert.True(GetTutorial("Stars").IsTrigger(scene.ai.context));
            // OnDone both marks the tutorial complete and sets the next one as current, as the two
            // asserts below check.
            GetTutorial("Stars").OnDone(scene.ai.context);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("Stars"));
            Assert.Equal("UseOliver", scene.game.tutorialManager.curTutorial);
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_72_BakeBreadAndFeedBreadAreNotRegisteredSoTheMonitorNeverRunsThem()
        {
            CoreGameScene scene = StartCafe();
            // Neither bread tutorial is in the registered controller list that the monitor
            // searches.
            Assert.DoesNotContain(TutorialAISubController.controllers, c => c is TutorialAIBakeBreadSubController || c is TutorialAIFeedBreadSubController);
            string feedBread = TutorialAIFeedBreadSubController.TUTORIAL_ID;
            scene.game.tutorialManager.SetCurTutorial(feedBread);
            StringWriter log = new StringWriter();
            TextWriter stdout = Console.Out;
            // Console output is captured to read the monitor's log lines; the real writer is put
            // back in finally so later tests still print.
            Console.SetOut(log);
            try
            {
                for (int i = 0; i < 5; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
            }
            finally
            {
                Console.SetOut(stdout);
            }
            // The monitor did run during the five frames, but it never executed the current,
            // unregistered tutorial and never completed it.
            Assert.Contains("TutorialMonitor Executing", log.ToString());
            Assert.DoesNotContain("Executing " + feedBread, log.ToString());
            Assert.False(scene.game.tutorialManager.IsTutorialComplete(feedBread));
            // The unlock-bakery tutorial's OnDone moves straight to the show-oven tutorial.
            Assert.Equal(TutorialAIShowOvenSubController.TUTORIAL_ID, NextOf(scene, GetTutorial(TutorialAIUnlockBakerySubController.TUTORIAL_ID)));
            EngineLoop.Reset();
        }

        static string NextOf(CoreGameScene scene, TutorialAISubController controller)
        {
            // This changes the scene's tutorial state by marking the controller complete and
            // setting its successor, so repeated calls in one scene build on one another.
            controller.OnDone(scene.ai.context);
            return scene.game.tutorialManager.curTutorial;
        }

        [Fact]
        public void TC_73_CampTutorialsChainToTentLodgeAndSkin()
        {
            CoreGameScene scene = StartCafe();
            // Each pair checks one link in the chain: the camp unlock leads to the tent, the first
            // camper to the lodge, and the treasure hunt to the skin.
            Assert.Equal("ShowTent", NextOf(scene, GetTutorial(TutorialAIUnlockCampSubController.TUTORIAL_ID)));
            Assert.Equal("ShowLodge", NextOf(scene, GetTutorial(TutorialAIFirstCamperSubController.TUTORIAL_ID)));
            Assert.Equal("UnlockSkin", NextOf(scene, GetTutorial(TutorialAITreasureHuntSubController.TUTORIAL_ID)));
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_74_HatchEggLeadsToSummonFairyWhichTriggersWhileTheYangFairyCanBeUnlocked()
        {
            CoreGameScene scene = StartCafeAfterTutorials();
            TutorialAISubController summonFairy = GetTutorial(TutorialAISummonFairySubController.TUTORIAL_ID);
            // Finishing the hatch-egg tutorial sets the summon-fairy tutorial as current.
            Assert.Equal(summonFairy.GetTutorialId(), NextOf(scene, GetTutorial(TutorialAIHatchEggSubController.TUTORIAL_ID)));
            // Being current is not enough to trigger: the fairy must be unlockable first.
            Assert.False(summonFairy.IsTrigger(scene.ai.context));
            // Adding exactly the first entry of the common shards-to-next-level table to the Yang
            // fairy makes it unlockable, so the tutorial triggers.
            scene.game.ModifyFairyShardCount("YangFairyUnitData", CoreGameSettings.GetSettings().fairyShardsToNextLvlCommon[0]);
            Assert.True(summonFairy.IsTrigger(scene.ai.context));
            // Once the fairy is unlocked, the tutorial's condition no longer holds.
            scene.game.UnlockFairy("YangFairyUnitData");
            Assert.False(summonFairy.IsTrigger(scene.ai.context));
            EngineLoop.Reset();
        }

        /// <summary>
        /// Lets a guest in (as the promote button does) with no tutorial starting; it walks to a table and orders, and
        /// its view shows the order button. Returns it once it has waited waitSec for its order to be taken.
        /// </summary>
        static AIUnit LetAGuestOrder(CoreGameScene scene, float waitSec)
        {
            // A tutorial lock is taken so the monitor starts no tutorial during the wait. It is
            // not released here; the test's reset discards it.
            scene.ai.tutorialAI.IncTutorialLock("Test");
            scene.ai.QueueGuest();
            AIUnit guest = null;
            // Up to 300 frames of 0.1 s (30 s): first until some guest's action is an order, then
            // until that guest has waited waitSec. The result is null if no guest ever orders
            // within the cap.
            for (int i = 0; i < 300 && (guest == null || (guest.GetCurAction() as AIActionOrderFood).waitingForOrderSec < waitSec); i++)
            {
                EngineLoop.RunFrame(0.1f);
                // The assignment runs only while guest is null, so the first ordering guest found
                // is the one followed.
                guest ??= new List<AIUnit>(scene.ai.unitInstanceToAiUnit.Values).Find(u => u.GetCurAction() is AIActionOrderFood);
            }
            return guest;
        }

        [Fact]
        public void TC_76_AfterTheBasicTutorialsTheTruckTipsTakeOrdersAndPopupOfferGuidesEndFromThePlayersTaps()
        {
            CoreGameScene scene = CafeEventsTests.TapThroughTheBasicTutorials();
            // Finishing the basic tutorials includes the build-table soft guide.
            Assert.True(scene.game.tutorialManager.IsTutorialComplete(TutorialAISoftGuideBuildTableSubController.TUTORIAL_ID));
            // The truck-tips guide shows once an app run (the guides are made once a process): a new player's app has it unspent.
            int truckTips = TutorialAISubController.controllers.FindIndex(c => c is TutorialAISoftGuideClaimTruckTipsSubController);
            TutorialAISubController.controllers[truckTips] = new TutorialAISoftGuideClaimTruckTipsSubController();
            StringWriter log = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(log);
            TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
            try
            {
                // Two hours on, the truck the tutorial emptied holds half its claimable tips again. The player closes the two
                // build screens; the guide opens the truck's tips dialog, whose claim ends it. The clock lands on a whole
                // minute since the truck last counted, so no minute's tips come between the claim and the next run's check.
                DecorSlot truck = scene.game.GetDecorSlot(CoreGameSettings.GetSettings().cafeTruckDecorSlotId);
                // The remainder is the seconds past a whole minute since the truck last counted.
                // For example, 125 s since then leaves 5, so the clock moves 7200 − 5 = 7195 s and
                // lands 7320 s, or exactly 122 minutes, after the truck's last count.
                global::Miraren.ServerTimeSubManager.serverOffset += TimeSpan.FromHours(2) - TimeSpan.FromSeconds((global::Miraren.ServerTimeSubManager.serverTimeUtc - truck.lastActivateAt).TotalSeconds % 60);
                // Every open overlay is closed, front first, until nothing is left in front.
                while (UIOverlayController.instance.GetFrontOverlay() != null)
                {
                    UIOverlayController.instance.GetFrontOverlay().CloseButton.onClick.Invoke();
                }
                EngineLoop.RunFrame(0.1f);
                // After one frame, the guide has opened the truck's tips dialog; claiming from it
                // ends the guide.
                Assert.IsType<CafeTipsClaimView>(UIOverlayController.instance.GetFrontOverlay()).claimButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Null(UIOverlayController.instance.GetFrontOverlay());
                // In the next app run the guide runs again and, the tips just claimed being under half the truck's claimable
                // hours, opens nothing.
                int claimedAt = log.ToString().Length;
                TutorialAISubController.controllers[truckTips] = new TutorialAISoftGuideClaimTruckTipsSubController();
                // Up to 100 frames are allowed for the new instance to log that it is executing,
                // with the search starting at the mark.
                for (int i = 0; i < 100 && log.ToString().IndexOf("Executing " + TutorialAISoftGuideClaimTruckTipsSubController.TUTORIAL_ID, claimedAt) < 0; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                Assert.Contains("Executing " + TutorialAISoftGuideClaimTruckTipsSubController.TUTORIAL_ID, log.ToString().Substring(claimedAt));
                // One more frame confirms that the rerun guide opened no screen.
                EngineLoop.RunFrame(0.1f);
                Assert.Null(UIOverlayController.instance.GetFrontOverlay());

                // Guests come (the AI runs again); the take-orders guide's hand shows on a guest that has waited over 4 s,
                // and its tap takes the order, until 6 are taken. A new guest's bubbles and screens are tapped away, and the
                // angry-guest tutorial tapped through when a guest stomps off over a dish not learned.
                int hands = 0;
                // Up to 3000 frames of play, stopping once the player stats count 6 orders taken.
                for (int i = 0; i < 3000 && scene.game.playerStatsManager.GetStats(PlayStats.OrdersTaken) < 6; i++)
                {
                    if (scene.view.GetSubView<TutorialSubView>().fullSpeechBubble.isDisplayed && scene.game.GetAllUnits().Exists(u => u.unitState is UnitStateAngry) && !scene.game.tutorialManager.IsTutorialComplete(TutorialAIAngryGuestSubController.TUTORIAL_ID))
                    {
                        CafeEventsTests.TapThroughTheAngryGuest(scene);
                    }
                    PlayOn(scene, typeof(UIOverlay));
                    // A guest is pointed at when its select button carries a SelectiveInputTarget,
                    // the component that marks the guide's tap target.
                    AIUnit pointed = new List<AIUnit>(scene.ai.unitInstanceToAiUnit.Values).Find(u => scene.view.GetUnitView(u.unit.GetInstanceId())?.GetSelectButton().GetComponent<SelectiveInputTarget>() != null);
                    if (pointed != null)
                    {
                        // The hand may only point at a guest that is ordering and has waited more
                        // than 4 s.
                        Assert.True(Assert.IsType<AIActionOrderFood>(pointed.GetCurAction()).waitingForOrderSec > 4f);
                        scene.view.GetUnitView(pointed.unit.GetInstanceId()).GetSelectButton().onClick.Invoke();
                        hands++;
                    }
                }
                // Exactly 4 pointed guests were tapped before the count reached 6.
                Assert.Equal(4, hands);
                // With 6 orders taken, a guest left waiting gets no hand.
                AIUnit waiting = null;
                // Up to 600 frames are allowed to find a guest that has waited over 5 s.
                for (int i = 0; i < 600 && waiting == null; i++)
                {
                    PlayOn(scene, typeof(UIOverlay));
                    waiting = new List<AIUnit>(scene.ai.unitInstanceToAiUnit.Values).Find(u => (u.GetCurAction() as AIActionOrderFood)?.waitingForOrderSec > 5f);
                }
                // With 6 orders taken, the take-orders guide no longer marks that guest's button.
                Assert.Null(scene.view.GetUnitView(waiting.unit.GetInstanceId()).GetSelectButton().GetComponent<SelectiveInputTarget>());

                // Once the player builds the fourth table, whose perk reaches the popup's, the popup-offer guide shows the
                // starter offer; closed, it stays closed.
                EarnAcorns(scene, 100);
                BuildDecor(scene, "CafeTable4Decor");
                SkyOfferPopupOverlay popup = PlayUntilPopup(scene);
                // The first showing of the offer is not the last-chance one.
                Assert.False(popup.IsLastChance);
                Assert.Equal(SkyOfferPopupStarter01Controller.OFFER_ID, popup.OfferSet.id);
                popup.CloseButton.onClick.Invoke();
                // Closing only GuestInfoView screens for 50 frames keeps any reopened popup in
                // front, so the assert would catch it.
                for (int i = 0; i < 50; i++)
                {
                    PlayOn(scene, typeof(GuestInfoView));
                    Assert.IsNotType<SkyOfferPopupOverlay>(UIOverlayController.instance.GetFrontOverlay());
                }
                // 12 h on, the offer has run out: the last-chance guide shows it once more, and once it is closed the next
                // popup offer shows.
                global::Miraren.ServerTimeSubManager.serverOffset += TimeSpan.FromHours(12);
                popup = PlayUntilPopup(scene);
                Assert.True(popup.IsLastChance);
                Assert.Equal(SkyOfferPopupStarter01Controller.OFFER_ID, popup.OfferSet.id);
                popup.CloseButton.onClick.Invoke();
                popup = PlayUntilPopup(scene);
                // The second starter offer appears as a fresh offer, not a last chance.
                Assert.False(popup.IsLastChance);
                Assert.Equal(SkyOfferPopupStarter02Controller.OFFER_ID, popup.OfferSet.id);
                popup.CloseButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                // After the last close and one frame, no tutorial lock or input lock remains.
                Assert.False(scene.ai.tutorialAI.IsHaveTutorialLock());
                Assert.False(TutorialSubViewController.IsInputLocked());
            }
            finally
            {
                // The clock offset and console writer are restored before the final log check,
                // whether the test passed or threw.
                global::Miraren.ServerTimeSubManager.serverOffset = offset;
                Console.SetOut(stdout);
            }
            // The check runs on all output captured during the test, so an exception printed in
            // any frame fails it.
            Assert.DoesNotContain("Exception", log.ToString());
            EngineLoop.Reset();
        }

        /// <summary>
        /// Plays on (a new guest's bubbles and info tapped away) until a popup offer shows.
        /// </summary>
        static SkyOfferPopupOverlay PlayUntilPopup(CoreGameScene scene)
        {
            // Up to 600 frames (60 s of game time). Passing GuestInfoView means only guest-info
            // screens are closed, so the popup is never closed by the wait itself.
            for (int i = 0; i < 600 && !(UIOverlayController.instance.GetFrontOverlay() is SkyOfferPopupOverlay); i++)
            {
                PlayOn(scene, typeof(GuestInfoView));
            }
            // If no popup arrived within the cap, IsType fails with the overlay that is actually
            // in front.
            return Assert.IsType<SkyOfferPopupOverlay>(UIOverlayController.instance.GetFrontOverlay());
        }

        /// <summary>
        /// Runs a frame as a player plays on: a speech bubble that shows is tapped, and a screen of that kind closed.
        /// </summary>
        internal static void PlayOn(CoreGameScene scene, Type closed)
        {
            TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
            // The full bubble is preferred when both could show; otherwise the small one is
            // tested.
            SpeechBubble bubble = tutorialView.fullSpeechBubble.isDisplayed ? tutorialView.fullSpeechBubble : tutorialView.smallSpeechBubble;
            // Only one action is taken per frame, and a bubble tap comes before closing a screen.
            if (bubble.isDisplayed)
            {
                bubble.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            }
            else if (closed.IsInstanceOfType(UIOverlayController.instance.GetFrontOverlay()))
            {
                UIOverlayController.instance.GetFrontOverlay().CloseButton.onClick.Invoke();
            }
            // A single 0.1 s frame runs after the action, so the two helpers above count frames at
            // 10 per game second.
            EngineLoop.RunFrame(0.1f);
        }

        [Fact]
        public void AValentineGuestServedFirstHasItsCeremonyItsInfoAndItsHowToPlayThenTheGuidesRunOn()
        {
            CoreGameScene scene = StartCafeAfterTutorials();
            // Serving a newly created valentine guest starts its ceremony without waiting for one
            // to arrive.
            scene.game.ServedGuest(scene.game.CreateUnit("TimeLimitedValentineGuestUnitData"));
            UIOverlay howToPlay = null;
            for (int i = 0; i < 300 && howToPlay == null; i++)
            {
                PlayOn(scene, typeof(GuestInfoView));
                // The search covers every overlay under the meta view and matches the open one by
                // its object name, so the loop ends as soon as the how-to-play screen is open.
                howToPlay = Array.Find(MetaManager.MetaView.GetComponentsInChildren<UIOverlay>(), o => o.isOpen && o.name == "HowToPlayValentineOverlay");
            }
            // While the how-to-play screen is open, the tutorial lock is held, so no guide runs
            // over it.
            Assert.True(scene.ai.tutorialAI.IsHaveTutorialLock());
            Assert.NotEmpty(howToPlay.GetComponent<ObjectData>().GetData<TMPro.TMP_Text>("UseTokenText").text);
            howToPlay.CloseButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // Closing the screen and running a frame releases the lock, so the guides can run on.
            Assert.False(scene.ai.tutorialAI.IsHaveTutorialLock());
            EngineLoop.Reset();
        }

        [Fact]
        public void APopupOfferGuideShowsTheSameOfferAgainOnlyAfterSevenDays()
        {
            CoreGameScene scene = StartCafeAfterTutorials();
            // One update generates the popup offer that the guide and the force-show below need.
            GetSubController<SpecialOffersAISubController>(scene).OnUpdateFourFPS();
            TutorialAISubController popupGuide = TutorialAISubController.controllers.Find(c => c is TutorialAISoftGuidePopupOfferSubController);
            Assert.True(popupGuide.IsTrigger(scene.ai.context));

            // Force-showing the current popup records its time, so the guide stops triggering.
            SpecialOffersAISubControllerExtension.OnForceShowPopup(scene.game, scene.game.generalStoreManager.popupOffer.id);
            Assert.False(popupGuide.IsTrigger(scene.ai.context));
            // Moving the record back by seven days minus 60 s (604,740 s) is not yet enough.
            scene.game.generalStoreManager.lastForceShowAt -= 7 * 24 * 3600 - 60;
            Assert.False(popupGuide.IsTrigger(scene.ai.context));
            // Another 60 s makes exactly seven days, and the guide triggers, so the seven-day
            // bound is inclusive.
            scene.game.generalStoreManager.lastForceShowAt -= 60;
            Assert.True(popupGuide.IsTrigger(scene.ai.context));
            EngineLoop.Reset();
        }

        [Fact]
        public void TappingTheOrderButtonTakesTheOrderSoTheTakeOrdersGuideStops()
        {
            CoreGameScene scene = StartCafeAfterTutorials();
            // The guest has waited 4.5 s, past the guide's 4 s threshold.
            AIUnit guest = LetAGuestOrder(scene, 4.5f);
            // The order component is captured before the tap so its button field can still be
            // checked after the order is taken.
            UnitViewCompCafeOrderFood order = scene.view.GetUnitView(guest.unit.GetInstanceId()).GetUnitViewComp<UnitViewCompCafeOrderFood>();
            Assert.True(TutorialAISubController.controllers.Find(c => c is TutorialAISoftGuideTakeOrdersSubController).IsTrigger(scene.ai.context));

            // The promoter brings guests too once the basic tutorials are done: every guest showing its order is taken
            // (one whose order action has not run its first frame shows no button yet).
            List<AIUnit> waiting = new List<AIUnit>(scene.ai.unitInstanceToAiUnit.Values).FindAll(u => u.unit.unitState is UnitStateOrderingFood);
            waiting.ForEach(u => scene.view.GetUnitView(u.unit.GetInstanceId()).GetUnitViewComp<UnitViewCompCafeOrderFood>().orderFoodButton.button.onClick.Invoke());
            // Two frames pass before the checks, so the guest's action and its view have moved on
            // from ordering.
            EngineLoop.RunFrame(0.1f);
            EngineLoop.RunFrame(0.1f);
            Assert.IsNotType<AIActionOrderFood>(guest.GetCurAction());
            Assert.Null(order.orderFoodButton);
            // The orders-taken stat equals the number of buttons tapped, one order each.
            Assert.Equal(waiting.Count, scene.game.playerStatsManager.GetStats(PlayStats.OrdersTaken));
            Assert.False(TutorialAISubController.controllers.Find(c => c is TutorialAISoftGuideTakeOrdersSubController).IsTrigger(scene.ai.context));
            EngineLoop.Reset();
        }

        [Fact]
        public void TheTutorialMonitorEndsWhenNoGuideTriggersSoItStartsAgainNextFrame()
        {
            CoreGameScene scene = StartCafeAfterTutorials();
            // Every registered tutorial except the login reward is marked complete.
            TutorialAISubController.controllers.FindAll(c => c.GetTutorialId() != TutorialAILoginRewardSubController.TUTORIAL_ID).ForEach(c => scene.game.tutorialManager.SetTutorialComplete(c.GetTutorialId()));
            // One bread is counted as baked before the frame runs.
            scene.game.ModifyPlayStats(PlayStats.TOTAL_BREADS_BAKED, 1);
            EngineLoop.RunFrame(0.1f);
            // With no guide triggering, the monitor's coroutine has ended after one frame, so it
            // is null.
            Assert.Null(scene.ai.tutorialAI.tutorialCoroutine);
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_59_AnEventPopupNeedsANonNegativeWindowAndItsBoundsAreInclusive()
        {
            TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
            // The key the event popup controller uses to count first-pet-offer purchases in the
            // live event's data store.
            string pet01Bought = "SkyOfferEventPopupController." + SkyOfferEventPopupSummerPet01Controller.OFFER_ID + ".PurchaseCount";
            try
            {
                // The built cafe's decors give more than the events' 200 stars.
                StartTests.SetClock(2026, 7, 2);
                CoreGameScene scene = StartCafeAfterTutorials();
                // In the shipped summer event the player buys (approved in the app store) each popup offer its HUD notice
                // opens, the clock moving on, until the event's first pet offer is bought; each buy closes its popup.
                HeadsUpDisplaySubView hud = scene.view.GetSubView<HeadsUpDisplaySubView>();
                UnityEngine.Purchasing.StoreController.testApprovePurchase = id => true;
                // The clock moves in 6-hour steps, up to 10 steps, until the first pet offer's
                // purchase count leaves 0.
                for (int hours = 0; hours < 60 && scene.game.liveEventManager.GetDataStoreValue(pet01Bought, 0) == 0; hours += 6)
                {
                    // Each step sets the clock from the same start plus the hours, rather than
                    // adding to the last setting.
                    StartTests.SetClock(new DateTimeOffset(2026, 7, 2, 0, 0, 0, TimeSpan.Zero).AddHours(hours));
                    // Five frames of 0.3 s let the HUD's popup notice update for the new time.
                    for (int i = 0; i < 5; i++)
                    {
                        EngineLoop.RunFrame(0.3f);
                    }
                    if (hud.anchorOfferPopupNotify.hasChild)
                    {
                        // Tapping the notice opens its popup; the offer is bought with the
                        // approval hook set above.
                        hud.anchorOfferPopupNotify.GetChild<HudNotificationView>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                        EngineLoop.RunFrame(0.3f);
                        SkyOfferPopupOverlay popup = Assert.IsType<SkyOfferPopupOverlay>(UIOverlayController.instance.GetFrontOverlay());
                        popup.offerView.button.onClick.Invoke();
                        EngineLoop.RunFrame(0.3f);
                        Assert.False(popup.isOpen);
                        // Whatever opens after the purchase (if anything) is closed, so the next
                        // step starts with a clear front.
                        UIOverlayController.instance.GetFrontOverlay()?.CloseButton.onClick.Invoke();
                    }
                }
                // The first pet offer was bought exactly once.
                Assert.Equal(1, scene.game.liveEventManager.GetDataStoreValue(pet01Bought, 0));

                SkyOfferController pet02 = SkyOfferController.GetControllerByOfferId(SkyOfferEventPopupSummerPet02Controller.OFFER_ID);
                // A test season is built around the real clock, starting 500,000 s ago and lasting
                // 1,000,000 s.
                long seasonStart = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 500000;
                scene.game.liveEventManager.liveEventSeasonData = new LiveEventSeasonData(new LiveEventDefData { id = "TestSummer", eventType = LiveEventType.Summer, startAt = seasonStart, endAt = seasonStart + 1000000 });
                // The second pet offer's window runs from 330,000 s to 660,000 s after the season
                // start. One second before the start is out, both ends are in, and one second
                // after the end is out.
                Assert.False(At(seasonStart + 330000 - 1, () => pet02.IsCanGenerate(scene.game)));
                Assert.True(At(seasonStart + 330000, () => pet02.IsCanGenerate(scene.game)));
                Assert.True(At(seasonStart + 660000, () => pet02.IsCanGenerate(scene.game)));
                Assert.False(At(seasonStart + 660000 + 1, () => pet02.IsCanGenerate(scene.game)));

                // The second season starts at a negative timestamp but keeps the same end
                // reference; the first pet offer must not generate at the first season's start.
                scene.game.liveEventManager.liveEventSeasonData = new LiveEventSeasonData(new LiveEventDefData { id = "TestSummer", eventType = LiveEventType.Summer, startAt = -2000000, endAt = seasonStart + 2000000 });
                Assert.False(At(seasonStart, () => SkyOfferController.GetControllerByOfferId(SkyOfferEventPopupSummerPet01Controller.OFFER_ID).IsCanGenerate(scene.game)));
            }
            finally
            {
                // The approval hook and clock are reset even if an assert fails, so other tests
                // see neither.
                UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
                global::Miraren.ServerTimeSubManager.serverOffset = offset;
                EngineLoop.Reset();
            }
        }

        static bool At(long unixSeconds, Func<bool> check)
        {
            // The offset is computed against the real UTC time, so the server clock reads the
            // target second plus 500 ms; the half-second margin keeps a few milliseconds of drift
            // before check runs inside that same second. This overwrites the offset, so callers
            // restore it themselves.
            global::Miraren.ServerTimeSubManager.serverOffset = DateTimeOffset.FromUnixTimeSeconds(unixSeconds).AddMilliseconds(500) - DateTimeOffset.UtcNow;
            return check();
        }

        [Fact]
        public void TC_61_TheStoreShelvesSellTipsAcornsAdGemsAndPaidGemsAndAnUnknownOfferPlaysNoAd()
        {
            CoreGameScene scene = StartCafeAfterTutorials();
            // The truck's maximum profit perk comes to 1000.
            Assert.Equal(1000, scene.game.CountPerkValue(SpecType.MAX_TRUCK_PROFIT).RoundToLong());

            // The acorn shelf's offer of two tips (the truck's cap of 1000), tapped in the store the HUD opens (closed by its close and
            // opened again), buys 2000 acorns for its gems (the gem shelf's 100 bought first); the closed store no longer follows the purchase.
            BuyGems(scene);
            OpenStoreAtOffer(scene, SkySpecialOfferType.IAP, "AcornsForTips2");
            // The first store instance is held onto so it can be checked after it has been closed.
            StoreOverlay closedStore = MetaManager.MetaView.GetComponentInChildren<StoreOverlay>();
            closedStore.CloseButton.onClick.Invoke();
            SkySpecialOfferView cell = OpenStoreAtOffer(scene, SkySpecialOfferType.IAP, "AcornsForTips2");
            // The offer's first buy entry has the acorn chest's spec type and grants 2000 acorns.
            Assert.Equal(LootData.Chest.ChestAcorn(1).specType, cell.Offer.buy[0].specType);
            Assert.Equal(2000L, cell.Offer.buy[0].dropCount.RoundToLong());
            long gems = scene.game.GetResourceCount(SpecType.GEMS);
            long acorns = scene.game.GetResourceCount(SpecType.ACORNS);
            cell.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // The confirm dialog is found among all the meta view's dialogs as the open one;
            // accepting it completes the buy.
            Array.Find(MetaManager.MetaView.GetComponentsInChildren<StoreBuyConfirmDialog>(), dialog => dialog.isOpen).acceptButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(acorns + 2000, scene.game.GetResourceCount(SpecType.ACORNS));
            // The acorns cost 10 gems.
            Assert.Equal(gems - 10, scene.game.GetResourceCount(SpecType.GEMS));
            // The purchase does not mark the closed store as needing a refresh.
            Assert.False(closedStore.IsDirty);
            // Shown again after another tab, the IAP page shows its six shelves again (the ad-skip shelf's two offers).
            TapStoreTab(SkySpecialOfferType.Permanent, null);
            StoreOverlay store = MetaManager.MetaView.GetComponentInChildren<StoreOverlay>();
            // The expected list is the IAP page's offer ids in shelf order, read from every offer
            // view under the scroller.
            Assert.Equal(new[] { "SkipAdTix5", "SkipAllAds3600", "GemsForAd2", "Gems100", "AcornsForTips2", "Flour500", "Spades5" },
                Array.ConvertAll(TapStoreTab(SkySpecialOfferType.IAP, "AcornsForTips2").GetComponentInParent<StoreScroller>().GetComponentsInChildren<SkySpecialOfferView>(), view => view.Offer.id));

            // The free-gem shelf's offer, taken for an ad in its ads dialog, gives its 2 gems and charges nothing.
            gems = scene.game.GetResourceCount(SpecType.GEMS);
            acorns = scene.game.GetResourceCount(SpecType.ACORNS);
            TapStoreTab(SkySpecialOfferType.IAP, "GemsForAd2").button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            StoreBuyWithAdsDialog dialog = MetaManager.MetaView.GetComponentInChildren<StoreBuyWithAdsDialog>();
            dialog.adsButton.onClick.Invoke();
            // Five frames let the ad finish and its reward be granted.
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.Equal(gems + 2, scene.game.GetResourceCount(SpecType.GEMS));
            Assert.Equal(acorns, scene.game.GetResourceCount(SpecType.ACORNS));
            Assert.False(dialog.isOpen);
            var stats = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer().playerData.metaSave.playerStatsManager;
            // The ad-watch count is read from the player's saved meta stats; this one ad makes it
            // 1.
            Assert.Equal(1, stats.GetPlayerStat<int>(PlayerStat.AdWatches));

            // The gem shelf's 100 gems are paid for in the app store: unpaid they give nothing, approved they are granted.
            try
            {
                for (int paid = 0; paid < 2; paid++)
                {
                    // The lambda reads the loop variable, so on the first pass it rejects the
                    // purchase and on the second it approves only this product id.
                    UnityEngine.Purchasing.StoreController.testApprovePurchase = id => paid == 1 && id == "cafe.gems100";
                    TapStoreTab(SkySpecialOfferType.IAP, "Gems100").button.onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                    // The expected gem count is the baseline plus the 2 ad gems, plus 100 only on
                    // the approved pass.
                    Assert.Equal(gems + 2 + 100 * paid, scene.game.GetResourceCount(SpecType.GEMS));
                }
            }
            finally
            {
                UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
            }

            // The gems spent on acorns tap by tap, with too few left the acorn offer's tap opens the store at the gem shelves.
            for (long held = long.MaxValue; held > scene.game.GetResourceCount(SpecType.GEMS);)
            {
                held = scene.game.GetResourceCount(SpecType.GEMS);
                TapStoreTab(SkySpecialOfferType.Permanent, null);
                TapStoreTab(SkySpecialOfferType.IAP, "AcornsForTips2").button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Array.Find(MetaManager.MetaView.GetComponentsInChildren<StoreBuyConfirmDialog>(), dialog => dialog.isOpen)?.acceptButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
            }
            // At 10 gems a buy, fewer than 10 are left when the loop ends, so the count is between
            // 0 and 9.
            Assert.InRange(scene.game.GetResourceCount(SpecType.GEMS), 0, 9);
            // The last open store overlay is the one the failed tap opened, and its current tab is
            // the IAP tab.
            Assert.Equal((int)SkySpecialOfferType.IAP, Array.FindLast(MetaManager.MetaView.GetComponentsInChildren<StoreOverlay>(), overlay => overlay.isOpen).CurTabIndex);

            // A purchase request for an id no offer has is sent straight to the view as an event.
            scene.view.OnViewEvent(EventDataPool.instance.GetViewEventGeneralStorePurchaseRequestedData("NoSuchOffer", true));
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The unknown offer played no ad, so the ad-watch count stays at 1.
            Assert.Equal(1, stats.GetPlayerStat<int>(PlayerStat.AdWatches));
            EngineLoop.Reset();
        }

        [Fact]
        public void AStoreRowInitializedAgainReportsOnlyItsCurrentSetWhenShown()
        {
            CoreGameScene scene = StartCafeAfterTutorials();
            SkySpecialOfferRowView row = OpenStoreAtOffer(scene, SkySpecialOfferType.IAP, "Gems100").GetComponentInParent<SkySpecialOfferRowView>();
            StoreScroller scroller = row.GetComponentInParent<StoreScroller>();
            DelayLineCellView line = row.GetComponentInParent<DelayLineCellView>();
            // The line's row is initialized again as a reused cell is.
            scroller.InitializeCellView(line, row.gameObject, line.DataIndex);
            List<string> seen = new List<string>();
            // The handler is added after the re-initialization, so only showings after it are
            // recorded.
            scroller.onOfferSetVisible += seen.Add;

            // Toggling the row off and on shows it again.
            row.gameObject.SetActive(false);
            row.gameObject.SetActive(true);

            // Exactly one id, the row's current set, is reported; nothing is reported for a set
            // the row held before.
            Assert.Equal(new[] { row.OfferSet.id }, seen);
            EngineLoop.Reset();
        }

        /// <summary>
        /// Taps the HUD's store button, then the tab's toggle, and finds the offer's cell on that page.
        /// </summary>
        internal static SkySpecialOfferView OpenStoreAtOffer(CoreGameScene scene, SkySpecialOfferType tab, string offerId)
        {
            // A leading frame lets any earlier close take effect before the store button is
            // tapped.
            EngineLoop.RunFrame(0.1f);
            scene.view.GetSubView<HeadsUpDisplaySubView>().storeButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.True(MetaManager.MetaView.GetComponentInChildren<StoreOverlay>().isOpen);
            return TapStoreTab(tab, offerId);
        }

        /// <summary>
        /// Taps the open store's toggle of the tab and finds the offer's cell on that page.
        /// </summary>
        internal static SkySpecialOfferView TapStoreTab(SkySpecialOfferType tab, string offerId)
        {
            StoreOverlay store = MetaManager.MetaView.GetComponentInChildren<StoreOverlay>();
            // The tab enum's integer value is used as the index into both the toggle list and the
            // tab widgets.
            store.tabWidget.tabBar.tabToggles[(int)tab].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // Array.Find returns null when no offer view on the page has that id. Callers that
            // pass null use this only to switch tabs.
            return Array.Find(store.tabWidget.GetTabWidget((int)tab).GetComponentsInChildren<SkySpecialOfferView>(), view => view.Offer.id == offerId);
        }

        /// <summary>
        /// Buys the gem shelf's 100 gems as a player does (the HUD's store, its IAP tab, the offer's tap, which the app store
        /// approves) and closes the store; returns the gems then held.
        /// </summary>
        internal static long BuyGems(CoreGameScene scene)
        {
            // Only the 100-gem product is approved. The hook is reset in finally even if opening
            // the store fails.
            UnityEngine.Purchasing.StoreController.testApprovePurchase = id => id == "cafe.gems100";
            try
            {
                OpenStoreAtOffer(scene, SkySpecialOfferType.IAP, "Gems100").button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
            }
            finally
            {
                UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
            }
            // The store is closed, so the caller starts with the HUD in front.
            MetaManager.MetaView.GetComponentInChildren<StoreOverlay>().CloseButton.onClick.Invoke();
            return scene.game.GetResourceCount(SpecType.GEMS);
        }

        [Fact]
        public void TC_64_TappingOneItemOfAGroupOfFiveFiveAndTenGrantsOneChestOfTwenty()
        {
            CoreGameScene scene = StartCafe();
            // One frame after start-up, the room and item views exist before items are added.
            EngineLoop.RunFrame(0.1f);
            Room cafe = scene.game.GetRoomByTemplateId(CoreGameSettings.GetSettings().cafeRoomId);
            ItemData itemData = ItemData.GetItemById("CloverGrowItemData");
            List<Item> items = new List<Item>();
            foreach (long acorns in new long[] { 5, 5, 10 })
            {
                // The three items share the group id, each holding an acorn chest of 5, 5 or 10.
                items.Add(cafe.CreateItem(itemData, null, new Vector2(5f, 3f), LootData.Chest.ChestAcorn(acorns), "TestDrop"));
            }
            // One frame lets the item views be created before the handler is added and the tap is
            // made.
            EngineLoop.RunFrame(0.1f);
            List<long> gains = new List<long>();
            // Gains are recorded as the new value minus the old one, for each resource update
            // after this point.
            scene.game.ModelEventResourceUpdated += data => gains.Add(data.newValue - data.oldValue);

            // Only the middle item is tapped.
            scene.view.GetItemView(items[1].GetInstanceId()).GetSelectButton().onClick.Invoke();

            // A single update of 20 (5 + 5 + 10) shows the group was granted as one chest, and no
            // item of the group remains.
            Assert.Equal(new List<long> { 20 }, gains);
            Assert.Empty(scene.game.itemsManager.GetItemsByGroupId("TestDrop"));
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_65_ARiseFrom120To150FliesUpThirtyToTheCounterAndADecreaseDoesNot()
        {
            CoreGameScene scene = StartCafe();
            EngineLoop.RunFrame(0.1f);
            HeadsUpDisplaySubView hud = scene.view.GetSubView<HeadsUpDisplaySubView>();
            UIResourceView acorns = hud.GetResourceViewBySpecType(SpecType.ACORNS);
            // The count is set to 120 by adding the difference from the current count.
            scene.game.ModifyResourceCount(SpecType.ACORNS, 120 - scene.game.GetResourceCount(SpecType.ACORNS));
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The received total after the set is the baseline, so only the grant below is
            // measured.
            long received = acorns.lootGainReceiver.receivedQuantity;
            Assert.Equal(120, acorns.uiResource.count);

            DecorSlot slot = scene.game.GetDecorSlot("CafeTable1DecorSlotData");
            // Granting loot with the table slot as its source makes it fly to the counter, and 20
            // frames let it arrive.
            scene.game.GrantLoot(LootData.Chest.ChestAcorn(30), new TemplateObject[] { slot });
            for (int i = 0; i < 20; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The flown amount grows by exactly 30, and the counter shows 150.
            Assert.Equal(received + 30, acorns.lootGainReceiver.receivedQuantity);
            Assert.Equal(150, acorns.uiResource.count);

            // Removing 50 leaves the received total unchanged while the counter falls to 100, so a
            // decrease flies nothing.
            scene.game.ModifyResourceCount(SpecType.ACORNS, -50);
            for (int i = 0; i < 20; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.Equal(received + 30, acorns.lootGainReceiver.receivedQuantity);
            Assert.Equal(100, acorns.uiResource.count);

            // The gem counter's tap opens the store.
            hud.GetResourceViewBySpecType(SpecType.GEMS).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<StoreOverlay>(UIOverlayController.instance.GetFrontOverlay());
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_66_ALockedNeighbourRoomThatCanBeUnlockedShowsTheGenericAlert()
        {
            // A new player past the basic tutorials has the 4 stars the bakery's unlock asks for.
            CoreGameScene scene = CafeEventsTests.TapThroughTheBasicTutorials();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // The bakery room can be unlocked.
            Assert.True(scene.game.IsCanUnlockRoom(settings.bakeryRoomId));
            // Four frames let the HUD's room alerts update.
            for (int i = 0; i < 4; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }

            // The alert for the room on the R side is the one checked.
            AlertRoomView alert = Array.Find(scene.view.GetSubView<HeadsUpDisplaySubView>().GetComponentsInChildren<AlertRoomView>(), a => a.roomDir == RoomData.RoomDir.R);
            Assert.True(alert.IsShowingAlert);
            // The alert uses the generic prefab, and an instance of it is showing.
            Assert.Same(AlertRoomViewController.genericAlertPrefab, alert.anchorAlert.prefab);
            Assert.True(alert.anchorAlert.hasChild);
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_67_TheFirstNotificationsFireAtTwoAndSixHoursAndTheRestAtLeastTwoHoursApart()
        {
            CoreGameScene scene = StartCafe();
            // The local start time is taken before the frames, so notification times are measured
            // from here.
            DateTime start = DateTime.Now;
            // Thirty frames (3 s) are enough for the start-up notifications to be scheduled.
            for (int i = 0; i < 30; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            List<LocalNotificationCenter.ScheduledNotification> scheduled = new List<LocalNotificationCenter.ScheduledNotification>(LocalNotificationCenter.Scheduled);
            // Notifications far in the future, texts outside the "Notification/" family, and the
            // IdleGold ones are left out of the checks.
            scheduled.RemoveAll(n => n.fireTime.Year >= 3000 || !n.text.StartsWith("Notification/") || n.text.StartsWith("Notification/IdleGold"));
            scheduled.Sort((a, b) => a.fireTime.CompareTo(b.fireTime));

            // The login reward is due at once and the first come-back within 1 to 4 hours: they fire at +2 h and +6 h.
            Assert.InRange((scheduled[0].fireTime - start).TotalHours, 2.0, 2.01);
            Assert.InRange((scheduled[1].fireTime - start).TotalHours, 6.0, 6.01);
            // Every later notification must fire at least 2 hours after the one before it.
            for (int i = 2; i < scheduled.Count; i++)
            {
                Assert.True(scheduled[i].fireTime >= scheduled[i - 1].fireTime.AddHours(2));
            }
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_69_TheSameOptOutAgainNotifiesNoOneAndTheFirstAnalyticsTickOnlyRecordsTheStars()
        {
            CoreGameScene scene = StartCafe();
            EngineLoop.RunFrame(0.1f);
            SkyAdsSubManager ads = MetaManager.instance.GetSubManager<SkyAdsSubManager>();
            // The first opt-out event sets the ads manager's flag.
            scene.view.OnViewEvent(EventDataPool.instance.GetViewEventCCPAOptOutChangedData(true));
            Assert.True(ads.isCCPAOptOut);
            // The flag is cleared by hand, so the repeated identical event below leaves it false.
            ads.isCCPAOptOut = false;
            scene.view.OnViewEvent(EventDataPool.instance.GetViewEventCCPAOptOutChangedData(true));
            Assert.False(ads.isCCPAOptOut);

            AnalyticsAISubController analytics = GetSubController<AnalyticsAISubController>(scene);
            // After start-up, the analytics controller's last-stars value already equals the stars
            // perk.
            Assert.Equal(scene.game.CountPerkValue(SpecType.Stars).RoundToLong(), analytics.lastStars);
            StringWriter log = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(log);
            try
            {
                // With last-stars set to -1, a tick logs no stars.
                analytics.lastStars = -1;
                analytics.OnUpdateFourFPS();
                Assert.DoesNotContain("LogStars", log.ToString());
                // Building a decor changes the stars, and the next tick logs them.
                BuildDecor(scene, "CafeTable2FarmDecorData");
                analytics.OnUpdateFourFPS();
                Assert.Contains("LogStars", log.ToString());
            }
            finally
            {
                Console.SetOut(stdout);
            }
            EngineLoop.Reset();
        }
            [Fact]
        public void AnUnpaidOfferPurchaseGrantsNothingAndStillReportsTheResult()
        {
            CoreGameScene scene = StartCafeAfterTutorials();
            // Nothing sets the approval hook here, so the purchase below is not approved.
            SpecialOffersAISubController offers = GetSubController<SpecialOffersAISubController>(scene);
            EngineLoop.RunFrame(0.1f);
            // One update generates the popup offers, so the starter offer exists to purchase.
            offers.OnUpdateFourFPS();
            long gems = scene.game.GetResourceCount(SpecType.GEMS);
            ModelEventGeneralStorePurchaseDoneData done = null;
            // The handler keeps the last done event, and the loop below waits up to 5 frames for
            // it.
            scene.game.ModelEventGeneralStorePurchaseDone += data => done = data;

            offers.Purchase(SkyOfferPopupStarter01Controller.OFFER_ID);
            for (int i = 0; i < 5 && done == null; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }

            // The unpaid purchase still reports a result, with its error set.
            Assert.False(string.IsNullOrEmpty(done.result.error));
            Assert.Equal(gems, scene.game.GetResourceCount(SpecType.GEMS));
            // No gems were granted, and the offer's purchase count stays at 0.
            Assert.Equal(0, scene.game.generalStoreManager.GetPurchaseCount(SkyOfferPopupStarter01Controller.OFFER_ID, SkyOfferController.PERMANENT_OFFER_BUY_CD));
            EngineLoop.Reset();
        }
    }
}
