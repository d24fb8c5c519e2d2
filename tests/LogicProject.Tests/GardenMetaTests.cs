/*
 * Drives the garden's meta features end to end through the engine loop: daily streak, naming and
 * accounts, settings, outfits and gear, mail codes and deep links, rate-us, passes and offers,
 * decor series and decor shop, battle pass and its guest, loot, store and the onboarding guides.
 * Most tests start a player past the guides, then tap real buttons and step EngineLoop.RunFrame so
 * guide, AI and view updates run in their usual order. Global state (cohort override, server clock
 * offset, platform, purchase approval, local prices) is changed inside try and restored in
 * finally, so a failing assert cannot leak it into later tests. StartTests.Run returns the text
 * written while its action runs, and many tests assert that text holds no exception.
 * OpenOutfitInfo, BuyGems and BuyIapCell are shared helpers for the recurring tap sequences.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;
using Miraren.Numeric;
using Miraren.Util.Config;
using Miraren.SkyStore;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    /// <summary>
    /// Each Fact builds its own managers inside StartTests.Run, so the tests share no instance
    /// state. They do share static config, the clock offset and store hooks, which is why every
    /// test that changes one of these resets it in a finally block.
    /// </summary>
    public class GardenMetaTests
    {
        /// <summary>
        /// Seconds in one day (24 × 3600). Streak days and event windows are moved in whole
        /// multiples of it, so a value like today - 3 * Day lands exactly on an earlier day start.
        /// </summary>
        const long Day = 86400;

        /// <summary>
        /// Starts a bare garden without the after-guides setup, for tests that only need the logic
        /// context or a single overlay. The meta manager is added before the garden manager, and
        /// one 1/30 s frame runs before the context is returned, so per-frame start-up has already
        /// happened when the caller reads it.
        /// </summary>
        static GardenLogicContext StartGarden()
        {
            // Pins the test day first, so any day-based state the managers set up while starting
            // is computed from a known day.
            StartTests.SetGardenTestDay();
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
            EngineLoop.RunFrame(1f / 30f);
            return manager.context;
        }

        [Fact]
        public void AG_30_ChargeEveryThirdStreakDayAndRepairResumesPastTheBreak()
        {
            StartTests.Run(() =>
            {
                // A player fresh past the guides starts on streak day 1; the assert at the end of
                // this block checks that before any field is changed by hand.
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                DailyStreakGardenAISubController streak = context.Ai.GetAISubController<DailyStreakGardenAISubController>();
                DailyStreakManager manager = context.Game.dailyStreakManager;
                // Today's day start is the reference that the roll-over compares lastOpenDayStart
                // against, so every case below is built as a whole number of days before it.
                long today = DailyStreakGardenAISubControllerExt.GetTodayDayStart();
                Assert.Equal(1, manager.curStreakDay);

                List<int> charges = new List<int>();
                // Each pass sets streak day and unbroken run to the same value, clears the charges
                // and puts the last open exactly one day back, so the roll-over sees a plain next
                // day and nothing else. The expected 1, 0, 1 for runs 2, 3 and 5 matches a charge
                // whenever the day reached (3, 4, 6) is a multiple of three.
                foreach (int run in new[] { 2, 3, 5 })
                {
                    manager.curStreakDay = run;
                    manager.daysWithoutBreak = run;
                    // Charges are zeroed on every pass, so the value recorded afterwards is only
                    // what that single roll-over granted and not a running total.
                    manager.repairCharges = 0;
                    manager.lastOpenDayStart = today - Day;
                    streak.ResolveDayRollOver(context);
                    charges.Add(manager.repairCharges);
                }
                Assert.Equal(new[] { 1, 0, 1 }, charges);

                manager.curStreakDay = 7;
                // Last open three days before today leaves two days missed, so this roll-over
                // breaks the streak instead of advancing it and records day 7 as the day it broke
                // from.
                manager.lastOpenDayStart = today - 3 * Day;
                streak.ResolveDayRollOver(context);
                Assert.Equal(7, DailyStreakGardenAISubControllerExt.GetBrokenFromStreakDay(manager));
                // Repair spends the one charge left over from the run-5 pass: the streak resumes
                // at 8, one past the broken day 7, the open day becomes today, and the charge
                // count drops from 1 to 0.
                Assert.True(streak.RepairWithCharge(context));
                Assert.Equal(8, manager.curStreakDay);
                Assert.Equal(today, manager.lastOpenDayStart);
                Assert.Equal(0, manager.repairCharges);

                // A break shows the streak screen: repairing wants gems the player lacks, starting over resets the streak
                // (the screen shows it), continuing closes it.
                ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.September2026DailyStreakFast;
                // The cohort override lives in global client config; the finally below puts it
                // back to 0 even when an assert throws, so the next test runs in the default
                // cohort.
                try
                {
                    // A garden click count of 1 is set before the break is resolved, and the frame
                    // after the roll-over lets the streak overlay open so the view can be fetched
                    // from the overlay list.
                    context.Game.SetPlayerStat(PlayerStat.NumGardenClicks, 1);
                    manager.lastOpenDayStart = today - 3 * Day;
                    streak.ResolveDayRollOver(context);
                    EngineLoop.RunFrame(1f / 30f);
                    UIDailyStreakView view = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIDailyStreakView>();
                    // The earlier repair used the only charge and the player has too few gems, so
                    // tapping repair changes nothing and the screen is still open when checked
                    // with no frame in between.
                    view.repairButton.onClick.Invoke();
                    Assert.True(view.IsOpen);
                    view.startOverButton.onClick.Invoke();
                    Assert.Equal(1, manager.curStreakDay);
                    view.continueButton.onClick.Invoke();
                    Assert.False(view.IsOpen);
                }
                finally
                {
                    ClientConfig.config.abTestOverride = 0;
                }
            });
        }
    
        [Fact]
        public void AG_43_PlayShowsOnlyTheTaggedEmotion()
        {
            // No game is started here: the controller and its tags are plain objects, each tag
            // parented under the controller and appended to its list in the order Happy, Sad,
            // Happy, so one emotion appears twice.
            DialogEmotionsController controller = new GameObject("Emotions").AddComponent<DialogEmotionsController>();
            foreach (DialogEmotions emotion in new[] { DialogEmotions.Happy, DialogEmotions.Sad, DialogEmotions.Happy })
            {
                DialogEmotionTag tag = new GameObject(emotion.ToString()).AddComponent<DialogEmotionTag>();
                tag.emotion = emotion;
                tag.transform.SetParent(controller.transform, false);
                controller.emotions.Add(tag);
            }

            // Play shows every tag whose emotion matches and hides every other one, so both Happy
            // tags are shown; the expected flags follow the list order built above.
            controller.Play(DialogEmotions.Happy);
            Assert.Equal(new[] { true, false, true }, controller.emotions.ConvertAll(e => e.gameObject.activeSelf));
            // Cry has no tag at all, and playing it hides every tag instead of leaving the
            // previous Happy ones on screen.
            controller.Play(DialogEmotions.Cry);
            Assert.All(controller.emotions, e => Assert.False(e.gameObject.activeSelf));
        }

        [Fact]
        public void AG_32_NameChangeSendsTheCleanedNameAndRefusesShortOnes()
        {
            string output = StartTests.Run(() =>
            {
                // A new player's outfit screen (the gear button's) shows the name row with no name yet; its edit opens
                // the dialog.
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                // Each name the view asks the game to apply is collected here, so the final list
                // shows exactly which confirm taps reached the request event and in what order.
                List<string> sent = new List<string>();
                context.View.ViewEventNameChangeRequested += data => sent.Add(data.newName);
                // The gear HUD button is the route into the outfit screen; the 0.1 s frame that
                // follows lets the overlay open before it is looked up.
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<GearHudButton>().button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                OverlaySubView overlays = global::MetaManager.MetaView.GetSubView<OverlaySubView>();
                UINameChangeView nameRow = overlays.GetOpenedOverlay<OutfitCustomizeView>().nameChangeView;
                // Compared with the localized placeholder string itself, so this assert holds
                // whatever language table is loaded.
                Assert.Equal(I2.Loc.ScriptLocalization.Settings.NameChangePlaceholder, nameRow.nameText.text);
                // The edit button is found by its child name under the row, so renaming that child
                // in the prefab breaks this lookup.
                nameRow.transform.Find("EditButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                UINameChangeDialog dialog = overlays.GetOpenedOverlay<UINameChangeDialog>();
                Assert.Equal(string.Empty, dialog.inputField.text);

                // Typed text reaches the dialog: a short name shows the warning and is not sent, a spaced one is sent
                // cleaned, and the row shows it once the dialog closes.
                dialog.inputField.text = "a b";
                // Setting the text alone updates the confirm state and the warning, with no frame
                // run, so the dialog reacts to its input's change directly.
                Assert.Equal(ButtonState.Disabled, dialog.confirmButton.buttonState);
                Assert.True(dialog.warningText.gameObject.activeSelf);
                // Tapping the disabled confirm must send nothing; the later assert that the sent
                // list holds only the second name proves this tap was ignored.
                dialog.confirmButton.onClick.Invoke();

                // Leading, trailing and repeated inner spaces are reduced to single spaces between
                // words, so this input is sent as "Rose Bud" and the button becomes usable.
                dialog.inputField.text = "  Rose   Bud ";
                Assert.Equal(ButtonState.Normal, dialog.confirmButton.buttonState);
                Assert.False(dialog.warningText.gameObject.activeSelf);
                dialog.confirmButton.onClick.Invoke();
                Assert.Equal(new[] { "Rose Bud" }, sent);
                Assert.False(dialog.IsOpen);
                // The name row shows the new name as soon as the dialog closes, with no frame run
                // after the confirm tap.
                Assert.Equal("Rose Bud", nameRow.nameText.text);
            });
            // The returned text is searched for exception output, which catches errors that were
            // logged during the run but not thrown into the test.
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_32_TheNameGuideAsksANewPlayerWhoseConfirmedNameShowsInTheOutfitScreen()
        {
            string output = StartTests.Run(() =>
            {
                // A new player past the first avatar stage, chapter 0 (its four gardens played through by taps), once the
                // store's popup offer is closed: the name guide talks, then opens the name dialog with no close.
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                // Dropping the guide's id from the completed list makes the name guide eligible
                // again for this player, who otherwise finished it with the other onboarding
                // guides.
                context.Game.guideManager.completedGuideIds.Remove("GuideNameChange");
                // Four gardens played through by taps carry the player past the stage the name
                // guide waits for.
                GardenPlayTests.PlayGardensThrough(context, 4);
                OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                TutorialView tutorial = MetaManager.MetaView.GetSubView<TutorialSubView>().TutorialView;
                // At most 300 frames of 0.1 s: every frame closes a store popup that would stand
                // in front and advances any shown speech line, and the loop ends as soon as the
                // name dialog is open.
                for (int frame = 0; frame < 300 && overlays.GetOpenedOverlay<UINameChangeDialog>() == null; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    overlays.GetOpenedOverlay<StoreOfferPopupView>()?.CloseButton.onClick.Invoke();
                    if (tutorial.SpeechDialog?.IsDisplayed == true)
                        tutorial.SpeechDialog.MoveToNext();
                }
                UINameChangeDialog dialog = overlays.GetOpenedOverlay<UINameChangeDialog>();
                // The guide's dialog hides its close button, so the player cannot leave without a
                // name.
                Assert.False(dialog.closeButton.gameObject.activeSelf);

                // A valid name typed and confirmed: the dialog closes and the guide ends, the name is the player's
                // with no credit left, and the gear button's outfit screen shows it.
                dialog.inputField.text = "Rose Bud";
                // A valid name with no extra spaces, confirmed once; the frame after it lets the
                // guide see the dialog closed and mark itself complete.
                dialog.confirmButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.False(dialog.IsOpen);
                Assert.Contains("GuideNameChange", context.Game.guideManager.completedGuideIds);
                Assert.Equal(("Rose Bud", 0), (context.Game.auxNameManager.name, context.Game.auxNameManager.nameChangeCredits));
                // Reopening the outfit screen from the gear button checks that the saved name
                // reaches a newly opened row, not only the dialog that set it.
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<GearHudButton>().button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Equal("Rose Bud", overlays.GetOpenedOverlay<OutfitCustomizeView>().nameChangeView.nameText.text);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_32_TheAccountChooserListsNewestFirstAndConfirmsTheTappedOne()
        {
            StartTests.Run(() =>
            {
                // The chooser is built directly on its own GameObject, with no game; its confirm
                // callback appends the chosen pid to a list.
                ChooseAccountView chooser = new GameObject("ChooseAccountView").AddComponent<ChooseAccountView>();
                List<string> confirmed = new List<string>();
                chooser.onConfirm = confirmed.Add;
                // Input order is "old" (time 1) then "new" (time 5). The chooser sorts newest
                // first, so after one frame the cells come out as new, old.
                chooser.Initialize(new List<dbPlayer> { new dbPlayer { pid = "old", updatedAt = System.DateTimeOffset.FromUnixTimeSeconds(1) }, new dbPlayer { pid = "new", updatedAt = System.DateTimeOffset.FromUnixTimeSeconds(5) } }, null);
                EngineLoop.RunFrame(1f / 30f);
                ChooseAccountCell[] cells = chooser.GetComponentsInChildren<ChooseAccountCell>();
                Assert.Equal(new[] { "new", "old" }, System.Array.ConvertAll(cells, cell => cell.Player.pid));
                // The confirm button stays hidden until a cell has been selected.
                Assert.False(chooser.confirmButton.gameObject.activeSelf);
                // Cell index 1 is the older account after sorting, so selecting it and confirming
                // sends "old", showing the cell order and the confirmed pid agree.
                cells[1].selectButton.onClick.Invoke();
                chooser.confirmButton.onClick.Invoke();
                Assert.Equal(new[] { "old" }, confirmed);
            });
        }

        [Fact]
        public void AG_32_ChangedCCPAValueAsksToQuit()
        {
            StartTests.Run(() =>
            {
                // The bare start is enough here, since only the settings overlay and its children
                // are exercised.
                GardenLogicContext context = StartGarden();
                OverlaySubView overlays = global::MetaManager.MetaView.GetSubView<OverlaySubView>();
                List<bool> sent = new List<bool>();
                context.View.ViewEventCCPAOptOutChanged += data => sent.Add(data.isOptOut);
                // The settings overlay is created from its bundled prefab and initialised with
                // this game and view before it opens, which is what lets its toggles write into
                // this game's settings.
                UISettingsView settings = overlays.Create<UISettingsView>(new SkyAssetPrefab(AssetLoadType.Bundled, "bundled/meta/settings/prefabs", "UISettingsView"));
                settings.Initialize(context.Game, context.View);
                overlays.Open(settings);
                // Turning the vibrate toggle off writes straight into the settings manager, with
                // no confirm and no frame run.
                settings.toggleVibrate.isOn = false;
                Assert.False(context.Game.settingsManager.isVibrate);
                settings.transform.Find("LegalButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                UILegalView legal = overlays.GetOpenedOverlay<UILegalView>();

                legal.transform.Find("CcpaButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                CCPADialog dialog = overlays.GetComponentInChildren<CCPADialog>();
                // Opt-out switched on while the saved value is still off is a change, so
                // confirming closes the dialog and brings a quit popup to the front of the
                // overlays.
                dialog.optInOutToggle.isOn = true;
                dialog.transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.False(dialog.IsOpen);
                UIOverlayDialog quitPopup = overlays.GetComponentInChildren<UIOverlayDialog>();
                Assert.True(quitPopup != null && overlays.IsFrontOverlay(quitPopup));

                // The saved value is set to opted out first, so the next confirm carries no change
                // and no quit popup should appear.
                context.Game.settingsManager.isCCPAOptOut = true;
                quitPopup.Close();
                legal.transform.Find("CcpaButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                overlays.GetComponentInChildren<CCPADialog>().transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.Null(overlays.GetComponentInChildren<UIOverlayDialog>());
                // The event fires on both confirms, changed or not, each time reporting opt-out as
                // true.
                Assert.Equal(new[] { true, true }, sent);
            });
        }

        /// <summary>
        /// The gear HUD button's tap opens the outfit screen (its grid loads a frame later, its avatars render in
        /// 0.4 s); a tap on the outfit's cell in the hats page opens its info.
        /// </summary>
        internal static OutfitInfoView OpenOutfitInfo(GardenLogicContext context, string outfitId)
        {
            // An outfit screen already open is reused, so a caller that closes only the info can
            // open another outfit's info without going through the gear button again.
            OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
            if (overlays.GetOpenedOverlay<OutfitCustomizeView>() == null)
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<GearHudButton>().button.onClick.Invoke();
            // 15 frames of 1/30 s make 0.5 s, enough for the grid's one-frame load and the 0.4 s
            // avatar render before cells are searched.
            for (int frame = 0; frame < 15; frame++)
                EngineLoop.RunFrame(1f / 30f);
            // Only the hats page is searched, and only cells the scroller has built; First throws
            // when the outfit is not a hat or its cell is not active yet.
            overlays.GetOpenedOverlay<OutfitCustomizeView>().outfitTabWidget.GetTab(GearSlot.Hat).scroller.GetActiveCells().Cast<OutfitCellBase>().First(cell => cell.TemplateId == outfitId).button.onClick.Invoke();
            return overlays.GetOpenedOverlay<OutfitInfoView>();
        }

        [Fact]
        public void AG_24_AnOutfitLevelsFromShardsInItsInfoAndGoesOnUpToLevel19()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                OutfitManager manager = game.outfitManager;
                const string ribbon = "HdBabyRibbonOutfitTemplate";
                // A locked outfit's info offers no equip button.
                OutfitInfoView info = OpenOutfitInfo(context, ribbon);
                // With no entry in the outfit list the ribbon is locked, so its info hides the
                // equip button.
                Assert.False(info.equipYouButton.gameObject.activeInHierarchy);
                info.CloseButton.onClick.Invoke();
                // The entry is written directly: level 3 with 50 shards, exactly what the next
                // level-up costs.
                manager.outfits[ribbon] = new Outfit { templateId = ribbon, lvl = 3, shards = 50 };
                info = OpenOutfitInfo(context, ribbon);

                info.upgradeButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Equal(4, manager.GetLvl(ribbon));
                // The level-up cost is (3 + 2) × 10 = 50 shards, so the 50 held are spent and
                // level 4 is left with 0.
                Assert.Equal(50 - (3 + 2) * 10, manager.GetShardCount(ribbon));
                // The open info follows the level-up: too few shards for the next one.
                Assert.Equal(ButtonState.ConditionNotMet, info.upgradeButton.buttonState);
                // Equipping for you puts the ribbon in your hat slot, and the open info then shows
                // its remove button.
                info.equipYouButton.onClick.Invoke();
                Assert.Equal(ribbon, game.avatarManager.you.GetOutfitBySlot(GearSlot.Hat));
                Assert.True(info.removeOutfitButton.gameObject.activeSelf);

                info.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // At level 19 the info hides the upgrade button and the 1000 shards stay
                // untouched, so no level-up happens past 19 however many shards are held.
                manager.outfits[ribbon] = new Outfit { templateId = ribbon, lvl = 19, shards = 1000 };
                Assert.False(OpenOutfitInfo(context, ribbon).upgradeButton.gameObject.activeSelf);
                Assert.Equal(1000, manager.GetShardCount(ribbon));
            });
            Assert.DoesNotContain("Exception", output);
        }
    
        [Fact]
        public void AG_23_TheGearButtonsScreenPutsAnOutfitOnThePartnerAndTakesItOff()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                const string ribbon = "HdBabyRibbonOutfitTemplate";
                // Owning the outfit at level 0 is enough for it to be equipped.
                game.outfitManager.outfits[ribbon] = new Outfit { templateId = ribbon, lvl = 0 };
                OutfitInfoView info = OpenOutfitInfo(context, ribbon);
                OutfitCustomizeView customize = MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<OutfitCustomizeView>();
                OutfitDressingRoomView dressingRoom = customize.dressingRoom;

                // Equipping on the partner leaves your hat slot empty (null) and fills the
                // partner's; dressing-room view index 1 is the partner's, and its equipped panel
                // turns on.
                info.equipPartnerButton.onClick.Invoke();
                Assert.Equal((null, ribbon), (game.avatarManager.you.GetOutfitBySlot(GearSlot.Hat), game.avatarManager.partner.GetOutfitBySlot(GearSlot.Hat)));
                Assert.True(dressingRoom.avatarOutfitViews[1].equippedPanel.activeSelf);
                // Remove clears the partner's hat and hides that view's equipped panel again.
                info.removeOutfitButton.onClick.Invoke();
                Assert.Null(game.avatarManager.partner.GetOutfitBySlot(GearSlot.Hat));
                Assert.False(dressingRoom.avatarOutfitViews[1].equippedPanel.activeSelf);
                // The info's close button, then the screen's, leave the gear screen.
                info.CloseButton.onClick.Invoke();
                // The outfit screen behind the info needs its own close tap; both overlays must
                // report closed afterwards.
                customize.CloseButton.onClick.Invoke();
                Assert.False(info.IsOpen || customize.IsOpen);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void GearFeedWithNoFeederAddsNoXpAndABadFeederThrowsBeforeAnyChange()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                // A common template is registered for this test only and removed at the end, so no
                // other test sees it.
                GearTemplate.Register(new GearTemplate { templateId = "gear_common", rarity = GearRarity.COMMON });
                GearGardenAISubController gearAi = context.Ai.GetAISubController<GearGardenAISubController>();
                GardenGame game = context.Game;
                Gear target = game.CreateNewGear("gear_common");
                Gear feeder = game.CreateNewGear("gear_common");
                Gear worn = game.CreateNewGear("gear_common");
                // Putting the third gear on the partner's body makes it worn, which forbids it as
                // a feeder.
                game.avatarManager.partner.gBodyGid = worn.gid;

                // An empty feeder list changes nothing: the target keeps level 0 and 0 XP.
                gearAi.LvlUpGear(target.gid, new List<long>());
                Assert.Equal(0, target.lvl);
                Assert.Equal(0.0, (double)target.xp);

                // A worn feeder or an unknown id (999) throws. The valid feeder listed first still
                // exists afterwards and the level is unchanged, so the whole list is checked
                // before any gear is consumed.
                Assert.Throws<UnityException>(() => gearAi.LvlUpGear(target.gid, new List<long> { feeder.gid, worn.gid }));
                Assert.Throws<UnityException>(() => gearAi.LvlUpGear(target.gid, new List<long> { feeder.gid, 999 }));
                Assert.NotNull(game.gearManager.GetGear(feeder.gid));
                Assert.Equal(0, target.lvl);

                // A single level-0 common feeder gives 80 XP, short of the first level, and is
                // removed from the gear list.
                gearAi.LvlUpGear(target.gid, new List<long> { feeder.gid });
                Assert.Null(game.gearManager.GetGear(feeder.gid));
                Assert.Equal(new[] { 0, 80 }, new[] { target.lvl, (int)(double)target.xp });
                StartTests.RemoveTemplates(typeof(GearTemplate), "gear_common");
            });
        }
    
        [Fact]
        public void GearFeedSpendsXpAcrossSeveralLevels()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                GearTemplate.Register(new GearTemplate { templateId = "gear_common", rarity = GearRarity.COMMON });
                GearTemplate.Register(new GearTemplate { templateId = "gear_rare", rarity = GearRarity.RARE });
                Gear target = context.Game.CreateNewGear("gear_common");
                Gear feeder = context.Game.CreateNewGear("gear_rare");
                // A rare feeder at level 2 gives 429 XP in one feed.
                feeder.lvl = 2;

                context.Ai.GetAISubController<GearGardenAISubController>().LvlUpGear(target.gid, new List<long> { feeder.gid });
                Assert.Equal(3, target.lvl);
                // The 429 XP pay 100, 120 and 140 for three levels, leaving 69 on the target;
                // level 3 stays, so the fourth level costs more than 69.
                Assert.Equal(429.0 - 100 - 120 - 140, (double)target.xp, 6);
                StartTests.RemoveTemplates(typeof(GearTemplate), "gear_common", "gear_rare");
            });
        }

        [Fact]
        public void AG_31_DeepLinkQueryParsesAndAnEmptyCodeMakesNoServerCall()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;

                // The server's mailbox sync brings a mail of the shipped TULIP code; the mail guide claims it: the player accepts
                // its dialog and closes the chest ceremony.
                double gems = (double)context.Game.GetResourceCount(SpecType.Gem);
                // The mail is added locally as the sync would deliver it; one frame lets the mail
                // guide pick it up and show its accept dialog.
                context.Game.mailboxManager.mails.Add(new MailPromoCode { instanceId = 7, promoCode = "TULIP" });
                EngineLoop.RunFrame(1f / 30f);
                OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                overlays.GetOpenedOverlay<UIOverlayDialog>().dialog.acceptButton.onClick.Invoke();
                // 60 frames (2 s) let the claim finish and the chest ceremony open before its
                // close button is tapped.
                for (int i = 0; i < 60; i++)
                    EngineLoop.RunFrame(1f / 30f);
                overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();
                EngineLoop.RunFrame(1f / 30f);
                Assert.Empty(context.Game.mailboxManager.mails);
                // The mail is used up and the code's 30 gems are added on top of the count read
                // before the claim.
                Assert.Equal(gems + 30, (double)context.Game.GetResourceCount(SpecType.Gem));

                // In the BigLvls cohort the rate-us guide asks once the first garden is played through (past the first
                // avatar progress), the store's popup offer closed; its rate button closes it.
                context.Game.guideManager.completedGuideIds.Remove("GuideRateUs");
                // Cohort override for the rate-us rule; reset to 0 in finally.
                ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.Retention1BigLvls;
                try
                {
                    GardenPlayTests.PlayGardensThrough(context, 1);
                    // At most 300 frames run until the rate-us view opens, closing any store popup
                    // in front each frame so it cannot hold the guide back.
                    for (int frame = 0; frame < 300 && overlays.GetOpenedOverlay<RateUsView>() == null; frame++)
                    {
                        EngineLoop.RunFrame(1f / 30f);
                        overlays.GetOpenedOverlay<StoreOfferPopupView>()?.CloseButton.onClick.Invoke();
                    }
                    overlays.GetOpenedOverlay<RateUsView>().rateButton.onClick.Invoke();
                    EngineLoop.RunFrame(1f / 30f);
                }
                finally
                {
                    ClientConfig.config.abTestOverride = 0;
                }
                Assert.Contains("GuideRateUs", context.Game.guideManager.completedGuideIds);

                DeepLinkGardenGameAISubController deepLinks = context.Ai.GetAISubController<DeepLinkGardenGameAISubController>();
                // Duplicate keys keep the last value, which is percent-decoded (%3D becomes "=");
                // a key with no "=" maps to an empty string.
                Dictionary<string, string> query = DeepLinkGardenGameAISubControllerExt.ParseQuery("?a=1&b&a=x%3D2");
                Assert.Equal("x=2", query["a"]);
                Assert.Equal("", query["b"]);

                // MoveNext runs each deep-link coroutine only to its first yield; the console
                // marker between the two calls splits the captured text into before and after.
                deepLinks.ProcessDeepLink(context, "adorablegarden://promo?code=").MoveNext();
                System.Console.WriteLine("-- empty code sent --");
                deepLinks.ProcessDeepLink(context, "adorablegarden://promo?code=ROSE").MoveNext();
            });
            // The marker must sit past the start of the text, and the claim log may appear only
            // after it: the empty code made no server call and ROSE did.
            int marker = output.IndexOf("-- empty code sent --", System.StringComparison.Ordinal);
            Assert.True(marker > 0, output);
            Assert.DoesNotContain("ServerGeneric promocode-claim", output.Substring(0, marker));
            Assert.Contains("ServerGeneric promocode-claim", output.Substring(marker));
        }

        [Fact]
        public void AG_31_InTheDefaultCohortTheRateUsGuideAsksOnceTheThirdGardensFirstCropFloorIsAtLevel25()
        {
            string output = StartTests.Run(() =>
            {
                // The first two gardens played through by taps, the third's carrot floor levelled by taps (its floors level
                // to 49), the store's popup offer closed: the rate-us guide asks once the floor is at level 25.
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                // The guide id is removed so rate-us can ask again for this player.
                context.Game.guideManager.completedGuideIds.Remove("GuideRateUs");
                GardenPlayTests.PlayGardensThrough(context, 2);
                OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                // PlayFloorsUntil levels the named floor by taps and calls the check each step;
                // the check closes any store popup and stops once rate-us is open.
                GardenPlayTests.PlayFloorsUntil(context, () =>
                {
                    overlays.GetOpenedOverlay<StoreOfferPopupView>()?.CloseButton.onClick.Invoke();
                    return overlays.GetOpenedOverlay<RateUsView>() != null;
                }, "Carrot001CropTemplate");
                // It asks as the floor reaches 25 (the level-up tap of the second that shows it may have made it 26).
                Assert.InRange(context.Game.floorManager.GetFloor("Carrot001CropTemplate").lvl, 25, 26);
                // Tapping rate closes the view; a frame later the guide counts as completed.
                overlays.GetOpenedOverlay<RateUsView>().rateButton.onClick.Invoke();
                EngineLoop.RunFrame(1f / 30f);
                Assert.Contains("GuideRateUs", context.Game.guideManager.completedGuideIds);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_33_SkipItPassFirstClaimLeavesNineAndTheNextIsDueADayLater()
        {
            string output = StartTests.Run(() =>
            {
                // The offer's gate is open on an iPhone, for an account made before forced ads (its server record's time).
                Application.platform = RuntimePlatform.IPhonePlayer;
                // The platform is changed for this test only and set back to Android in finally.
                try
                {
                    GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                    // The creation time on the stored player record is set before anything reads
                    // the offer's gate.
                    MetaManager.instance.GetSubManager<global::Miraren.Account.PlayerDataSubManager>().GetDbPlayer().createdAt = new System.DateTimeOffset(2024, 6, 1, 0, 0, 0, System.TimeSpan.Zero);
                    // Claiming before the pass is bought throws.
                    Assert.Throws<UnityException>(() => SkipItPassGardenAISubControllerExt.ClaimNext(context));

                    // Once the store unlocks (the first garden's quests played and its prestige, by taps), the popup-offer guide
                    // shows an offer; the player closes it and opens the store.
                    GardenPlayTests.PlayQuestsForHoney(context, 120, "Carrot001CropTemplate", "Tomato001CropTemplate");
                    GardenPlayTests.PrestigeByTaps(context);
                    // 300 frames (10 s) give the popup-offer guide time to choose and show its
                    // offer after the prestige.
                    for (int i = 0; i < 300; i++)
                        EngineLoop.RunFrame(1f / 30f);
                    OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                    overlays.GetOpenedOverlay<StoreOfferPopupView>().CloseButton.onClick.Invoke();
                    EngineLoop.RunFrame(1f / 30f);
                    context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<StoreHudButton>().button.onClick.Invoke();
                    EngineLoop.RunFrame(1f / 30f);
                    StoreView store = overlays.GetOpenedOverlay<StoreView>();
                    // The pass cell is found by its offer id, and its info must be the pass's own
                    // info type.
                    StoreItemCell cell = System.Array.Find(store.GetComponentsInChildren<StoreItemCell>(), c => c.Offer.id == SkyOfferSkipItPassGenerator.OFFER_ID);
                    Assert.IsType<StoreItemInfoSkipItPass>(cell.itemInfo);

                    // Bought with the store's approval, the pass's guide claims the day once the player closes the ceremony.
                    string productId = cell.Offer.cost.GetIAPProductId();
                    // Approval answers true only for this product id; it is cleared in finally so
                    // no later purchase is approved by this hook.
                    UnityEngine.Purchasing.StoreController.testApprovePurchase = id => id == productId;
                    try
                    {
                        cell.purchaseButton.onClick.Invoke();
                        EngineLoop.RunFrame(1f / 30f);
                    }
                    finally
                    {
                        UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
                    }
                    EngineLoop.RunFrame(1f / 30f);
                    // The LA day start is read before the ceremony closes, and the claim that
                    // follows must record exactly this value as the perk's start.
                    long dayStart = global::Miraren.ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds();
                    overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();
                    for (int i = 0; i < 30; i++)
                        EngineLoop.RunFrame(1f / 30f);

                    Perk perk = context.Game.metaPerksManager.GetPerk(SkipItPassGardenAISubControllerExt.PERK_ID);
                    // The perk's start var (0 if missing) equals the day start; after the first
                    // claim 9 claims remain and the next one opens 86400 s later.
                    Assert.Equal(dayStart, perk.GetVar<long>(SkipItPassGardenAISubControllerExt.PERK_START_AT, 0));
                    Assert.Equal(9, SkipItPassGardenAISubControllerExt.GetClaimsLeft(context.Game));
                    Assert.Equal(dayStart + 86400, SkipItPassGardenAISubControllerExt.GetNextClaimAt(context.Game));

                    // While the store stays open, its cell's next-claim timer counts down as the clock moves.
                    cell = System.Array.Find(store.GetComponentsInChildren<StoreItemCell>(), c => c.Offer.id == SkyOfferSkipItPassGenerator.OFFER_ID);
                    // The cell is found again after the purchase and claim, so the timer checked
                    // belongs to the cell the store shows now.
                    TMPro.TMP_Text timer = ((StoreItemInfoSkipItPass)cell.itemInfo).nextTimer;
                    string shown = timer.text;
                    // The clock moves 10 s and eight frames run so the timer can refresh; only
                    // that its text changed is checked, not the value.
                    StartTests.SetClock(global::Miraren.ServerTimeSubManager.serverTimeUtc.AddSeconds(10));
                    for (int i = 0; i < 8; i++)
                        EngineLoop.RunFrame(1f / 30f);
                    Assert.NotEqual(shown, timer.text);
                }
                finally
                {
                    Application.platform = RuntimePlatform.Android;
                }
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_39_DecorSeriesNextStepFollowsTheLastBoughtOne()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                // The decor series controller exists even before its cohort is active.
                Assert.NotNull(context.Ai.GetAISubController<DecorSeriesOfferGardenAISubController>());
                ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.October2026DecorSeries;
                try
                {
                    GardenGame game = context.Game;
                    GardenPlayTests.PlayGardensThrough(context, 1);
                    // The house chapter is set to 1 and its tutorial marked done after one garden,
                    // before the offer data is read.
                    game.SetPlayerStat(PlayerStat.OurHouseChapter, 1);
                    game.guideManager.completedGuideIds.Add("OurHouseTutorial");
                    DecorSeriesOfferData data = game.storeManager.decorSeriesOfferData;
                    EngineLoop.RunFrame(0.25f);
                    // A quarter-second frame fills the offer's decor id list to the balance's item
                    // count.
                    Assert.Equal(DecorSeriesBalance.ItemCount, data.offerDecorIds.Count);

                    int last = DecorSeriesBalance.StepCount - 1;
                    // Next step is the one after the last bought: bought last - 1 gives last; with
                    // the last step bought there is none, and -1 is returned.
                    data.boughtStepIndex = last - 1;
                    Assert.Equal(last, DecorSeriesOfferGardenAISubControllerExt.GetNextStepIndex(game));
                    data.boughtStepIndex = last;
                    Assert.Equal(-1, DecorSeriesOfferGardenAISubControllerExt.GetNextStepIndex(game));

                    // The popup guide opens the series' screen once the player closes the store's offer popup; it buys the
                    // free first step from its card and shows its chests.
                    data.boughtStepIndex = -1;
                    // A bought index of -1 means nothing bought yet, so step 0 comes next and the
                    // guide can show the series.
                    OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                    for (int frame = 0; frame < 300 && overlays.GetOpenedOverlay<DecorSeriesView>() == null; frame++)
                    {
                        EngineLoop.RunFrame(1f / 30f);
                        overlays.GetOpenedOverlay<StoreOfferPopupView>()?.CloseButton.onClick.Invoke();
                    }
                    DecorSeriesView view = overlays.GetOpenedOverlay<DecorSeriesView>();
                    Assert.Equal(DecorSeriesBalance.StepCount, view.slots.Length);
                    // The cost button's onClick is a delegate called directly; the free first step
                    // is bought with no confirm.
                    view.slots[0].costButton.onClick();
                    Assert.Equal(0, data.boughtStepIndex);
                    // 60 frames (2 s) let the chest ceremony open before its close is tapped.
                    for (int frame = 0; frame < 60; frame++)
                        EngineLoop.RunFrame(1f / 30f);
                    overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();
                    EngineLoop.RunFrame(1f / 30f);

                    // The paid second step, which the store approves, is granted as that step (its decor owned, not paid out as compensation).
                    string productId = DecorSeriesOfferGardenAISubControllerExt.GetStepCost(1).GetIAPProductId();
                    // Only the second step's product is approved; cleared in finally.
                    UnityEngine.Purchasing.StoreController.testApprovePurchase = id => id == productId;
                    try
                    {
                        view.slots[1].costButton.onClick();
                        overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                        // Frames run until the bought index reaches 1 or 30 frames pass, since the
                        // paid grant lands a frame or more after the buy tap.
                        for (int frame = 0; frame < 30 && data.boughtStepIndex < 1; frame++)
                            EngineLoop.RunFrame(1f / 30f);
                    }
                    finally
                    {
                        UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
                    }
                    Assert.Equal(1, data.boughtStepIndex);
                    // The first reward of step 1 names the decor that must now be owned exactly
                    // once.
                    string decor = DecorSeriesOfferGardenAISubControllerExt.GetStepRewards(game, 1)[0].dropType;
                    Assert.Equal(1, game.houseManager.GetHouseDecorOwnedCount(decor));

                    // Closed by its close button, the series reopens from its HUD button.
                    view.CloseButton.onClick.Invoke();
                    // A quarter-second frame after closing lets the HUD anchor show its series
                    // button.
                    EngineLoop.RunFrame(0.25f);
                    DecorSeriesHudButton hudButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<DecorSeriesHudButtonAnchor>().hudButton;
                    Assert.True(hudButton.gameObject.activeInHierarchy);
                    hudButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    Assert.NotNull(overlays.GetOpenedOverlay<DecorSeriesView>());
                }
                finally
                {
                    ClientConfig.config.abTestOverride = 0;
                }
            });
            // No "compensation" in the output shows the paid step was granted as that step and not
            // paid out another way.
            Assert.DoesNotContain("compensation", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_40_DecorShopWindowIsTheUtcDayAndACellTapStagesItsDecorInThePreviewRoom()
        {
            // Declared outside Run; the preview handler added inside appends to it, and the
            // asserts read it there.
            List<string> previewed = new List<string>();
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                GardenLogicContext context = manager.context;
                // The server offset is saved and restored in finally, since the window checks move
                // it.
                System.TimeSpan original = global::Miraren.ServerTimeSubManager.serverOffset;
                try
                {
                    // An offset making server time 172800 s (two whole days after the epoch) puts
                    // the window on UTC day 2.
                    global::Miraren.ServerTimeSubManager.serverOffset = System.DateTimeOffset.FromUnixTimeSeconds(172800) - System.DateTimeOffset.UtcNow;
                    Assert.Equal("dds-2", DailyDecorShopController.GetShopWindowId());
                    // At 90000 s the time is 3600 s into UTC day 1, so 86400 - 3600 = 82800 s
                    // remain in the window.
                    global::Miraren.ServerTimeSubManager.serverOffset = System.DateTimeOffset.FromUnixTimeSeconds(90000) - System.DateTimeOffset.UtcNow;
                    Assert.Equal(82800, DailyDecorShopController.GetSecondsLeftInWindow());
                }
                finally
                {
                    global::Miraren.ServerTimeSubManager.serverOffset = original;
                }

                // The shop opened by its guest's HUD shortcut, a cell's tap stands its decor on the
                // bottom centre of the preview room's drag bounds and asks the house for its preview.
                ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.October2026DecorShop;
                // Decor shop cohort; reset to 0 in finally.
                try
                {
                    DailyDecorShopGardenAISubController shop = context.Ai.GetAISubController<DailyDecorShopGardenAISubController>();
                    // Player level 1 with one floor ticks once without a guest; opening the carrot
                    // floor and ticking again spawns one.
                    context.Game.SetPlayerStat(PlayerStat.PlayerLevel, 1);
                    shop.OnUpdateFourFPS(context, 0.25f);
                    context.Game.UnlockFloorOnly("Carrot001CropTemplate");
                    shop.OnUpdateFourFPS(context, 0.25f);
                    // At most 300 frames of 0.1 s, until the guest stands waiting for a click.
                    for (int frame = 0; frame < 300 && !(context.Game.GetUnit(shop.liveGuestInstanceId).unitState is UnitStateDecorShopGuestWaitForClick); frame++)
                        EngineLoop.RunFrame(0.1f);
                    EngineLoop.RunFrame(0.25f);
                    context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<DecorShopGuestHudButton>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    for (int frame = 0; frame < 30 && UIDailyDecorShopOverlayExt.GetOpenedOverlay() == null; frame++)
                        EngineLoop.RunFrame(0.1f);
                    UIDailyDecorShopStoreView store = UIDailyDecorShopOverlayExt.GetOpenedOverlay().storeView;
                    // Hooked on the house game's preview event, so each previewed decor id is
                    // recorded in order.
                    manager.houseContext.Game.ModelEventHouseDecorPreviewCreated += eventData => previewed.Add(eventData.decorTemplateId);
                    UIHouseDecorCell[] cells = store.slotWidget.scroller.GetComponentsInChildren<UIHouseDecorCell>();
                    // The first cell's tap must preview its decor at once, with no frame run.
                    cells[0].button.onClick.Invoke();
                    Assert.Equal(new[] { cells[0].TemplateId }, previewed);

                    // The buy widget's close shows the grid again, and another cell's tap opens its widget.
                    store.buyWidget.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    // Closing the buy widget through its CloseButton child hides it and shows the
                    // grid.
                    Assert.False(store.buyWidget.widget.IsDisplayed);
                    cells[1].button.onClick.Invoke();
                    // The second cell's tap opens the widget for its own decor and previews it
                    // too, so both ids are recorded in tap order.
                    Assert.Equal(cells[1].TemplateId, store.buyWidget.DecorId);
                    Assert.Equal(new[] { cells[0].TemplateId, cells[1].TemplateId }, previewed);
                }
                finally
                {
                    ClientConfig.config.abTestOverride = 0;
                }
            });
            // No "not staged" line in the output means each tapped decor was placed in the preview
            // room.
            Assert.DoesNotContain("not staged", output);
        }

        [Fact]
        public void AG_28_DailyTasksGiveTenPointsAQuestPointAndExpiredTiersAreListed()
        {
            // Saved outside Run; restored in the finally inside it after the clock moves past the
            // season end.
            System.TimeSpan original = global::Miraren.ServerTimeSubManager.serverOffset;
            string output = StartTests.Run(() =>
            {
                GardenGameManager garden = StartTests.StartGardenAfterGuides();
                GardenLogicContext context = garden.context;
                BattlePassDef season = BattlePassDef.GetById(GardenStartTemplates.BATTLE_PASS_ID);
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                try
                {
                    // The quests' honey (the carrot and tomato floors levelled) buys the pink apartment's ten decor priced in
                    // honey, whose 300 hearts make heart level 3, each level shown and closed (the gardener choices the first
                    // opens end by their free picks); that opens the pass, whose season starts.
                    GardenPlayTests.PlayQuestsForHoney(context, 100, "Carrot001CropTemplate", "Tomato001CropTemplate");
                    HouseTemplate pink = HouseTemplate.GetById("AptPinkHouseTemplate");
                    // Only the pink apartment's decor priced in honey is bought, the set the
                    // quests' honey can pay for.
                    GardenYardTests.BuyRequestDecor(garden, pink, pink.decorCount.Where(decor => HouseDecorTemplate.GetById(decor.key).cost.specType == SpecType.Honey));
                    garden.houseContext.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToGardenHudButton>().button.onClick.Invoke();
                    // At most 300 frames, until heart level is 3 and no overlay is in front; each
                    // frame closes a heart-level view and takes the first free gardener choice.
                    for (int frame = 0; frame < 300 && (context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.HeartLvl) < 3 || overlays.GetFrontOverlay() != null); frame++)
                    {
                        EngineLoop.RunFrame(1f / 30f);
                        (overlays.GetFrontOverlay() as HeartLvlView)?.CloseButton.onClick.Invoke();
                        (overlays.GetFrontOverlay() as GardenerLootChoiceSelectView)?.lootChoiceViews[0].freeButtonPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    }
                    // Player level reads 3 once heart level reaches 3.
                    Assert.Equal(3, context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PlayerLevel));
                    // The store, through which the elite pass is bought, opens in the second garden: the quests done, the
                    // player prestiges.
                    GardenPlayTests.PrestigeByTaps(context);
                    EngineLoop.RunFrame(0.25f);
                    BattlePassManager manager = context.Game.battlePassManager;
                    Assert.Equal(GardenStartTemplates.BATTLE_PASS_ID, manager.battlePassId);
                    // Summing only the battle-pass-point rewards across all tasks must give 120 +
                    // 30 = 150.
                    double points = 0;
                    foreach (BPTask task in manager.tasks)
                    {
                        foreach (LootChest reward in task.rewards)
                        {
                            points += reward.specType == SpecType.BattlePassPt ? (double)reward.dropCount : 0;
                        }
                    }
                    Assert.Equal(120 + 30, points);
                    // Taps the pass HUD button and returns the front overlay after a
                    // quarter-second frame; reused after each close.
                    BattlePassView OpenPass()
                    {
                        context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<BattlePassHudButton>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                        EngineLoop.RunFrame(0.25f);
                        return (BattlePassView)overlays.GetFrontOverlay();
                    }
                    BattlePassView view = OpenPass();
                    // The quest view shows the first three tasks, in their list order.
                    Assert.Equal(manager.tasks.GetRange(0, 3), view.questView.Tasks);
                    // One step of the first task's type moves its progress bar to 1 at once.
                    context.Game.BattlePassProgressTask(manager.tasks[0].taskType, 1);
                    Assert.Equal(1, view.questView.anchorQuestCellViews[0].GetChild<BattlePassTaskCellView>().progressBar.GetValue());

                    // The premium purchase opens its dialog, whose purchase waits on the store (unpaid: it stays open).
                    view.battlePassWidget.battlePassPurchaseButton.onClick.Invoke();
                    // With no purchase approved, the standard buy stays pending and the dialog
                    // stays open.
                    BattlePassPurchaseDialog purchase = overlays.GetOpenedOverlay<BattlePassPurchaseDialog>();
                    purchase.purchaseButton.onClick();
                    Assert.True(purchase.IsOpen);

                    // The elite pass the store approves: premium 2, its bonus granted, the dialog closed.
                    double gems = (double)context.Game.GetResourceCount(SpecType.Gem);
                    // A price string and approval are given for the high product only; both are
                    // removed in finally.
                    UnityEngine.Purchasing.StoreController.localizedPriceStrings["battlePassHigh"] = "$19.99";
                    UnityEngine.Purchasing.StoreController.testApprovePurchase = id => id == "battlePassHigh";
                    try
                    {
                        purchase.elitePurchaseButton.button.onClick.Invoke();
                        // Five quarter-second frames let the elite purchase complete.
                        for (int frame = 0; frame < 5; frame++)
                        {
                            EngineLoop.RunFrame(0.25f);
                        }
                    }
                    finally
                    {
                        UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
                        UnityEngine.Purchasing.StoreController.localizedPriceStrings.Remove("battlePassHigh");
                    }
                    // Elite sets premium level 2, adds 30 gems, offers the pass's legendary
                    // gardener and leaves no confirmed product ids.
                    Assert.Equal(2, manager.premiumLvl);
                    Assert.False(purchase.IsOpen);
                    Assert.Equal(gems + 30, (double)context.Game.GetResourceCount(SpecType.Gem));
                    Assert.Equal(global::Miraren.Util.UnitUtil.UNIT_ID_BATTLEPASS_CELESTE, BattlePassGardenAISubControllerExt.GetAvailableLegendaryGardeners(context.Game));
                    Assert.Empty(context.Game.storeManager.confirmedProductIds);

                    // The shown tasks done, each claims by its button once the pass reopens (closed by its close button) and pays
                    // its points; 20 gems unlock tier 1, whose free reward claims by its button.
                    List<BPTask> shown = view.questView.Tasks;
                    // Each shown task is pushed to its target, then the pass is reopened so the
                    // cells show their claim panels.
                    foreach (BPTask task in shown)
                        context.Game.BattlePassProgressTask(task.taskType, task.target);
                    view.CloseButton.onClick.Invoke();
                    view = OpenPass();
                    foreach (var anchor in view.questView.anchorQuestCellViews)
                    {
                        GameObject claim = anchor.GetChild<BattlePassTaskCellView>().notClaimedPanel;
                        Assert.True(claim.activeInHierarchy);
                        claim.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                        Assert.False(claim.activeInHierarchy);
                        // Two seconds of frames after each claim let its reward settle before the
                        // next.
                        for (int frame = 0; frame < 8; frame++)
                            EngineLoop.RunFrame(0.25f);
                    }
                    Assert.All(shown, task => Assert.True(task.isRewardClaimed));
                    // Points now equal the sum of the shown tasks' point rewards.
                    Assert.Equal(shown.Sum(task => task.rewards.Where(reward => reward.specType == SpecType.BattlePassPt).Sum(reward => (double)reward.dropCount)), manager.points);
                    // Finds the active cell for a tier index; tier 1 in the comments is index 0.
                    BattlePassItemCellView Tier(int index) => System.Array.Find(view.GetComponentsInChildren<BattlePassItemCellView>(), cell => cell.gameObject.activeInHierarchy && cell.RewardTierIndex == index);
                    Tier(0).uiUnlockCost.onClick();
                    overlays.GetOpenedOverlay<CostConfirmDialog>().costButton.onClick();
                    EngineLoop.RunFrame(0.25f);
                    // Honey is read after the unlock and before the free claim, so the +10 comes
                    // from the claim alone.
                    double honey = (double)context.Game.GetResourceCount(SpecType.Honey);
                    Assert.True(Tier(0).freeCompletePanel.activeInHierarchy);
                    Tier(0).freeCompletePanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    EngineLoop.RunFrame(0.25f);
                    // freeClaimed holds the index of the last free tier claimed: 0 after claiming
                    // index 0.
                    Assert.Equal((0, honey + 10), (manager.freeClaimed, (double)context.Game.GetResourceCount(SpecType.Honey)));

                    // The gems left unlock tier 2 as well; with too few left then, unlocking the next tier is refused.
                    int pointsBefore = manager.points;
                    // Unlocking tier index 1 raises points; the gems left are then below the
                    // unlock cost.
                    Tier(1).uiUnlockCost.onClick();
                    overlays.GetOpenedOverlay<CostConfirmDialog>().costButton.onClick();
                    EngineLoop.RunFrame(0.25f);
                    Assert.True(manager.points > pointsBefore);
                    Assert.True(context.Game.GetResourceCount(SpecType.Gem) < season.tierUnlockCost.dropCount);
                    pointsBefore = manager.points;
                    // With too few gems the tier index 2 unlock is refused and points stay
                    // unchanged.
                    Tier(2).uiUnlockCost.onClick();
                    overlays.GetOpenedOverlay<CostConfirmDialog>().costButton.onClick();
                    Assert.Equal(pointsBefore, manager.points);

                    // Clock one second past the season end; the pass state below is then set by
                    // hand.
                    StartTests.SetClock(System.DateTimeOffset.FromUnixTimeSeconds(season.endAt + 1));
                    manager.points = 600;
                    manager.freeClaimed = 2;
                    manager.premiumLvl = 1;
                    manager.premClaimed = -1;
                    // With 600 points, free claimed through index 2, premium level 1 and no
                    // premium claimed, 9 rewards are listed as left to claim.
                    Assert.Equal(9, BattlePassGardenAISubControllerExt.GetExpiredBattlePassRewardsToClaim(context.Game).Count);
                }
                finally
                {
                    global::Miraren.ServerTimeSubManager.serverOffset = original;
                }
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_29_TheElitePassBringsItsLegendaryGuestWhoseVisitEndsForTheReinviteAfter1800Seconds()
        {
            System.TimeSpan original = global::Miraren.ServerTimeSubManager.serverOffset;
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                BattlePassGardenAISubController battlePass = context.Ai.GetAISubController<BattlePassGardenAISubController>();
                string legend = global::Miraren.Util.UnitUtil.UNIT_ID_BATTLEPASS_CELESTE;
                try
                {
                    // A fixed clock; the offset is restored in finally.
                    StartTests.SetClock(new System.DateTimeOffset(2025, 6, 1, 12, 0, 0, System.TimeSpan.Zero));
                    context.Game.battlePassManager.battlePassId = GardenStartTemplates.BATTLE_PASS_ID;
                    context.Game.battlePassManager.premiumLvl = 1;
                    // Premium level 1 is below elite: the invite throws and, after a frame, no
                    // legend unit exists (its id lookup is below 0).
                    Assert.Throws<UnityException>(() => battlePass.HandleBattlePassGuestInvite(context));
                    EngineLoop.RunFrame(0.25f);
                    Assert.True(context.Game.GetUnitIdByTemplateId(legend) < 0);

                    context.Game.battlePassManager.premiumLvl = 2;
                    Unit guest = null;
                    AIDispatchBattlePassGuest dispatch = context.Ai.aiDispatchCore.aiDispatchBattlePassGuest;
                    // Runs up to 600 frames until the guest waits, taps its sprite with null event
                    // data and accepts; the cooldown is set 1800 s ahead, allowing one second of
                    // slack.
                    void Invite()
                    {
                        for (int frame = 0; frame < 600 && !(guest?.unitState is UnitStateBattlePassWaitForClick); frame++)
                        {
                            EngineLoop.RunFrame(1f / 30f);
                            guest = context.Game.GetUnit(context.Game.GetUnitIdByTemplateId(legend));
                        }
                        // The dispatcher holds just this guest while it waits.
                        Assert.Equal(new[] { guest.instanceId }, dispatch.unitIds);
                        Assert.IsType<UnitStateBattlePassWaitForClick>(guest.unitState);
                        context.View.GetSubView<UnitsSubView>().GetUnitView(guest.instanceId).UnitSprite.OnPointerClick(null);
                        MetaManager.instance.view.GetSubView<OverlaySubView>().GetComponentInChildren<UIOverlayDialog>().dialog.acceptButton.onClick.Invoke();
                        Assert.Equal(legend, context.Game.avatarManager.bpGuestId);
                        long now = global::Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                        Assert.InRange(context.Game.avatarManager.bpGuestInvCD - now, 1800, 1801);
                        EngineLoop.RunFrame(0.25f);
                        // After one frame the dispatcher lets the guest go, and the same unit
                        // still exists.
                        Assert.Empty(dispatch.unitIds);
                        Assert.Equal(guest, context.Game.GetUnit(guest.instanceId));
                    }
                    Invite();

                    // The 240 s visit ends: the guest goes back to its seat and waits out the 1800 s, then is invited again.
                    for (int frame = 0; frame < 1100 && !(guest.unitState is UnitStateBattlePassCDWait); frame++)
                        EngineLoop.RunFrame(0.25f);
                    // The loop above runs at most 1100 frames of 0.25 s (275 s), enough for the
                    // 240 s visit; the guest waits in the dispatcher again.
                    Assert.IsType<UnitStateBattlePassCDWait>(guest.unitState);
                    Assert.Equal(new[] { guest.instanceId }, dispatch.unitIds);
                    // Moving server time on 1800 s ends the cooldown, so Invite can run a second
                    // time.
                    global::Miraren.ServerTimeSubManager.serverOffset += System.TimeSpan.FromSeconds(1800);
                    Invite();
                }
                finally
                {
                    global::Miraren.ServerTimeSubManager.serverOffset = original;
                }
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_26_TheHudHoneyCounterShowsAClaimedQuestsHoneyLaunchSpeedGrowsWithRootDistanceAndRepeatsConsolidate()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                TMPro.TMP_Text honeyCount = context.View.GetSubView<ResourcesSubView>().GetResourceView(SpecType.Honey).resourceInfo.GetComponentInChildren<TMPro.TMP_Text>();
                // A fresh player shows 0 honey; a full quest tapped from the HUD shows 30 after
                // one frame.
                Assert.Equal("0", honeyCount.text);
                context.Game.questManager.quest.curProgress = context.Game.questManager.quest.tgtProgress;
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<QuestHudButton>().button.onClick.Invoke();
                EngineLoop.RunFrame(0.25f);
                Assert.Equal("30", honeyCount.text);

                LootFlyUpIcon icon = new GameObject("LootFlyUpIcon").AddComponent<LootFlyUpIcon>();
                icon.rndr = icon.gameObject.AddComponent<SkyAssetSpriteRenderer>();
                // With a 16-unit offset straight up and these parameters, the icon's starting
                // speed is 8.
                icon.Initialize(null, Vector2.zero, new Vector2(0f, 16f), 2f, 100f, 1f, 1f);
                Assert.Equal(8f, icon.CurVel.magnitude, 3);

                // The two gem chests (5 and 3) merge into one of 8; types keep the order they
                // first appear.
                List<LootChest> merged = LootChestExt.ConsolidateChests(new[] { LootChest.ChestGems(5), LootChest.ChestHoney(2), LootChest.ChestGems(3) });
                Assert.Equal(new[] { SpecType.Gem, SpecType.Honey }, merged.ConvertAll(c => c.specType));
                Assert.Equal(new[] { 8.0, 2.0 }, merged.ConvertAll(c => (double)c.dropCount));
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_38_EndlessChainPricesEveryThirdStepFromTheStoreTemplate()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                Assert.NotNull(context.Ai.GetAISubController<EndlessOfferGardenAISubController>());
                System.TimeSpan original = global::Miraren.ServerTimeSubManager.serverOffset;
                try
                {
                    // A fixed clock makes an event active; its id marks the endless offer's event.
                    StartTests.SetClock(new System.DateTimeOffset(2025, 6, 2, 0, 0, 0, System.TimeSpan.Zero));
                    context.Game.storeManager.endlessOfferData.eventId = global::Miraren.AdorableGarden.HouseChallengeEventDef.GetCurActive().id;
                    // Step 7 is priced as the store template's endless4 product; steps 0 and 2
                    // carry no cost.
                    global::Miraren.SkyStore.SkyEndlessOffer priced = EndlessOfferGardenAISubControllerExt.GetEndlessOffer(context.Game, 7);
                    Assert.Equal(SpecType.MonetizationIAP, priced.cost.specType);
                    Assert.Equal(global::Miraren.AdorableGarden.IapProductGardenExt.ToLootChest(global::Miraren.SkyStore.SkyStoreTemplate.GetTemplate().endless4).prop1, priced.cost.prop1);
                    Assert.Null(EndlessOfferGardenAISubControllerExt.GetEndlessOffer(context.Game, 0).cost);
                    Assert.Null(EndlessOfferGardenAISubControllerExt.GetEndlessOffer(context.Game, 2).cost);
                }
                finally
                {
                    global::Miraren.ServerTimeSubManager.serverOffset = original;
                }
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_44_TappingHandFlipsWhenPointedPastHalfATurn()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                TutorialView tutorial = global::MetaManager.MetaView.GetSubView<TutorialSubView>().TutorialView;
                List<float> scales = new List<float>();
                foreach (float rot in new[] { -90f, 90f, 180f })
                {
                    // Each Placement sets only a rotation; MoveNext runs to the first yield, which
                    // is enough to set the hand's scale.
                    tutorial.ShowTappingHand(context.Game, context.View, () => null, new TutorialViewExt.Placement(null, 0f, rot)).MoveNext();
                    scales.Add(tutorial.HandPointer.transform.localScale.x);
                }
                // -90 mirrors the hand (x -1); 90 and 180 keep it unmirrored.
                Assert.Equal(new[] { -1f, 1f, 1f }, scales);
            });
        }
            [Fact]
        public void AG_22_CreatorRandomisesBothAvatarsAndFinalizeSavesSwitchesAndMarksOnce()
        {
            string output = StartTests.Run(() =>
            {
                // The avatar manager starts with no garden; a frame lets it start.
                new GameObject("MetaManager").AddComponent<global::MetaManager>();
                AvatarLogicContext context = new GameObject("AvatarGameManager").AddComponent<AvatarGameManager>().context;
                EngineLoop.RunFrame(1f / 30f);
                AvatarGame game = context.Game;
                AvatarSettingsTemplate settings = AvatarSettingsTemplate.GetTemplate();
                // Both avatars start with a face and a hair colour drawn from the settings' defs.
                foreach (global::Miraren.AdorableGarden.Model.Avatar avatar in new[] { game.avatarManager.you, game.avatarManager.partner })
                {
                    Assert.Contains(avatar.faceDefId, System.Array.ConvertAll(settings.faceDefs, def => def.defId));
                    Assert.Contains(avatar.hairColorDefId, System.Array.ConvertAll(settings.hairColorDefs, def => def.defId));
                }
                Assert.Equal(new[] { "AvatarYouUnitTemplate", "AvatarPartnerUnitTemplate" }, new[] { game.avatarManager.you.templateId, game.avatarManager.partner.templateId });

                // The screen opens on you: a tapped face is yours and shown, random redraws you, and the partner's step
                // (by its avatar's button) takes a hair; back returns to you, whose confirm goes on to the partner's.
                AvatarGameSubView screen = context.View.GetSubView<AvatarGameSubView>();
                // A face other than the current one is picked, so the tap is a visible change.
                UIAvatarOption face = screen.faceOptionPool.GetActiveObjects<UIAvatarOption>().Find(option => option.Def.defId != game.avatarManager.you.faceDefId);
                face.button.onClick.Invoke();
                Assert.Equal(face.Def.defId, game.avatarManager.you.faceDefId);
                Assert.True(face.selectedPanel.activeSelf);
                Assert.Equal(face.Def.defId, screen.anchorYou.GetChild<AvatarSprite>().face.Def.defId);
                System.Func<string> youLook = () => game.avatarManager.you.faceDefId + game.avatarManager.you.skinColorDefId + game.avatarManager.you.hairDefId + game.avatarManager.you.hairColorDefId;
                string tappedLook = youLook();
                // Random may redraw the same look, so it is tapped up to 20 times until the look
                // differs.
                for (int tap = 0; tap < 20 && youLook() == tappedLook; tap++)
                {
                    screen.randomButton.onClick.Invoke();
                }
                Assert.NotEqual(tappedLook, youLook());
                Assert.Equal(game.avatarManager.you.hairDefId, screen.anchorYou.GetChild<AvatarSprite>().hair.Def.defId);
                screen.transform.Find("SelectPartnerButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.True(screen.selectedPartner.activeSelf);
                UIAvatarOption hair = screen.hairOptionPool.GetActiveObjects<UIAvatarOption>().Find(option => option.Def.defId != game.avatarManager.partner.hairDefId);
                hair.button.onClick.Invoke();
                Assert.Equal(hair.Def.defId, game.avatarManager.partner.hairDefId);
                // Back from the partner's step returns to you.
                screen.backButton.onClick.Invoke();
                Assert.Equal((int)AvatarGame.Mode.YOU, screen.CurAvatarIndex);
                screen.transform.Find("SelectPartnerButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                screen.transform.Find("SelectYouButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.True(screen.selectedYou.activeSelf);
                // Confirm on you moves to the partner; the next confirm finalizes, and the third
                // shows the end is marked only once.
                screen.confirmButton.onClick.Invoke();
                Assert.Equal((int)AvatarGame.Mode.PARTNER, screen.CurAvatarIndex);
                screen.confirmButton.onClick.Invoke();
                screen.confirmButton.onClick.Invoke();
                AvatarManager saved = global::MetaManager.instance.GetSubManager<global::Miraren.Account.PlayerDataSubManager>().GetDbPlayer().playerData.metaSave.avatarManager;
                // The saved meta holds the very partner object the game edits.
                Assert.Same(game.avatarManager.partner, saved.partner);
                Assert.Equal(SkyScene.DrDee, global::MetaManager.instance.skySceneManager.curSkyScene);
                Assert.Single(game.guideManager.completedGuideIds, id => id == "AvatarSelectionEnd");
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_25_KeyEntriesAreSummedAndBonusChestsLowerTheCountersStart()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                GardenGame game = context.Game;
                LootboxGardenAISubController lootbox = context.Ai.GetAISubController<LootboxGardenAISubController>();
                // The player holds 4 small gear keys.
                game.ModifyResourceCount(SpecType.Key_SmallGearLootbox, new IdleNum(4), global::Miraren.Analytics.AnalyticsSource.LOOTBOX);
                List<LootChest> keys = new List<LootChest> { new LootChest(SpecType.Key_SmallGearLootbox, new IdleNum(2)), new LootChest(SpecType.Key_SmallGearLootbox, new IdleNum(3)) };
                // Two entries of one key sum to 5; with only 4 held it throws ending "need 5" and
                // nothing is spent.
                UnityException shortfall = Assert.Throws<UnityException>(() => lootbox.ConsumeCostToOpenLootbox(keys));
                Assert.EndsWith("need 5", shortfall.Message);
                Assert.Equal(4.0, (double)game.GetResourceCount(SpecType.Key_SmallGearLootbox));

                // The loot-box HUD tap lists the keys held; its close button shuts it, and tapped again "open one" spends a key and plays the box's ceremony.
                game.GrantLoot(LootChest.ChestLootboxKeyOutfitSmall(new IdleNum(2)));
                // The 2 outfit keys granted above let "open one" spend one, leaving 1.
                UIButton hudButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<LootBoxHudButton>().button;
                hudButton.onClick.Invoke();
                OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                overlays.GetOpenedOverlay<LootBoxSelectView>().CloseButton.onClick.Invoke();
                Assert.Null(overlays.GetOpenedOverlay<LootBoxSelectView>());
                hudButton.onClick.Invoke();
                overlays.GetOpenedOverlay<LootBoxSelectView>().singleOpenButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.NotNull(overlays.GetOpenedOverlay<UIChestOpeningView>());
                Assert.Equal(1.0, (double)game.GetResourceCount(SpecType.Key_SmallOutfitLootbox));

                // Gems are bought first so the ceremony counter has a known starting point.
                double gems = BuyGems(context);
                UIChestOpeningView chestView = UIChestOpeningViewExt.PlayChestOpening(game, context.View, new[] { LootChest.ChestGems(30) });
                chestView.SetBonusChests(0, new[] { LootChest.ChestGems(10), LootChest.ChestHoney(5) });
                // The counter starts at held gems less the 30 shown and the 10 bonus gems; the
                // honey bonus leaves it alone.
                Assert.Equal(gems - 40, (double)chestView.itemPages_[0].StartCount);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// The player buys a gem pack from the store's Paygo tab, which the app store approves from outside, closes its
        /// ceremony and the store; the gems held then are returned. The store is the one open (a shortfall opens it) or the
        /// one its HUD button opens (a popup offer in front closed first), after the first garden's quests and its prestige
        /// played by taps where it is still shut.
        /// </summary>
        internal static double BuyGems(GardenLogicContext context, string offerId = "PermanentGems_2")
        {
            OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
            StoreView store = overlays.GetOpenedOverlay<StoreView>();
            if (store == null)
            {
                UIButton hudButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<StoreHudButton>().button;
                // A hidden HUD button means the store is still locked; the first garden's quests
                // and prestige unlock it.
                if (!hudButton.gameObject.activeSelf)
                {
                    GardenPlayTests.PlayQuestsForHoney(context, 120, "Carrot001CropTemplate", "Tomato001CropTemplate");
                    GardenPlayTests.PrestigeByTaps(context);
                    EngineLoop.RunFrame(0.25f);
                }
                overlays.GetOpenedOverlay<StoreOfferPopupView>()?.CloseButton.onClick.Invoke();
                hudButton.onClick.Invoke();
                store = overlays.GetOpenedOverlay<StoreView>();
            }
            // The Paygo tab is toggled by its button, and a frame builds its cells.
            store.tabWidget.tabWidget.GetTabToggle(StoreTabWidgetExt.OfferTypeToTabIndex(SkySpecialOfferType.Paygo)).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFrame(1f / 30f);
            StoreItemCell cell = System.Array.Find(store.GetComponentsInChildren<StoreItemCell>(), c => c.Offer.id == offerId);
            double gems = (double)context.Game.GetResourceCount(SpecType.Gem);
            BuyIapCell(cell);
            store.CloseButton.onClick.Invoke();
            // The gain must equal the offer's first buy entry; the new total is returned.
            Assert.Equal(gems + (double)cell.Offer.buy[0].dropCount, (double)context.Game.GetResourceCount(SpecType.Gem));
            return gems + (double)cell.Offer.buy[0].dropCount;
        }

        /// <summary>
        /// The player's taps that buy an IAP cell of the open store, which the app store approves from outside: its
        /// purchase and the confirm's buy; the ceremony of what the store's next update grants is closed.
        /// </summary>
        static void BuyIapCell(StoreItemCell cell)
        {
            OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
            string productId = cell.Offer.cost.GetIAPProductId();
            // Approval answers true only for this product id; cleared in finally.
            UnityEngine.Purchasing.StoreController.testApprovePurchase = id => id == productId;
            try
            {
                cell.purchaseButton.onClick.Invoke();
                overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                EngineLoop.RunFrame(1f / 30f);
            }
            finally
            {
                UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
            }
            // One more frame lets the store's update grant the purchase before the ceremony is
            // closed.
            EngineLoop.RunFrame(1f / 30f);
            overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();
            EngineLoop.RunFrame(1f / 30f);
        }

        [Fact]
        public void AG_34_BigLvlsUnlocksTheStoreAtQuest4AndA30HourOldPopupWeighs5_5()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                SkyStoreGardenAISubController store = context.Ai.GetAISubController<SkyStoreGardenAISubController>();
                HeadsUpDisplaySubView hud = context.View.GetSubView<HeadsUpDisplaySubView>();
                // Cohort override; reset to 0 in finally.
                ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.Retention1BigLvls;
                try
                {
                    // In BigLvls the store and its HUD button stay shut after the first garden's three quests, played by taps
                    // (S0 L0 Q3); its rule opens them at a fourth, which the shipped garden does not have.
                    GardenPlayTests.PlayQuestsForHoney(context, 120, "Carrot001CropTemplate", "Tomato001CropTemplate");
                    EngineLoop.RunFrame(0.25f);
                    Assert.Equal(3, game.questManager.questsCompleted);
                    Assert.False(store.isInit);
                    Assert.False(hud.GetButton<StoreHudButton>().button.gameObject.activeSelf);
                    // The quest count is set to 4 only to check the rule, then back to 3 so the
                    // prestige runs from the real state.
                    game.questManager.questsCompleted = 4;
                    Assert.True(SkyStoreGardenAISubControllerExt.IsUnlocked(game));
                    game.questManager.questsCompleted = 3;

                    // The prestige to the second garden (S0 L1) opens them.
                    GardenPlayTests.PrestigeByTaps(context);
                    EngineLoop.RunFrame(0.25f);
                    Assert.True(store.isInit);
                    Assert.True(hud.GetButton<StoreHudButton>().button.gameObject.activeSelf);

                    // Its tap opens the store; the Paygo toggle's tap shows the gem-priced honey.
                    hud.GetButton<StoreHudButton>().button.onClick.Invoke();
                    StoreView storeView = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<StoreView>();
                    storeView.tabWidget.tabWidget.GetTabToggle(StoreTabWidgetExt.OfferTypeToTabIndex(SkySpecialOfferType.Paygo)).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    EngineLoop.RunFrame(1f / 30f);
                    Assert.Contains(storeView.GetComponentsInChildren<StoreItemCell>(), cell => cell.Offer.id == "PermanentCashSmall");
                }
                finally
                {
                    ClientConfig.config.abTestOverride = 0;
                }

                // Daily A last popped 30 h ago (weight 5.5), daily B 48 h ago (weight 10): A wins a roll up to 5.5 of 15.5.
                string dailyA = new SkyOfferDailyAGenerator().GetOfferId(), dailyB = new SkyOfferDailyBGenerator().GetOfferId();
                global::Miraren.SkyStore.SkySpecialOfferSetBase[] generated = game.storeManager.skyStoreData.permanentOffers;
                // Store data is cut to just the two daily offer sets, so the popup roll picks
                // between them.
                game.storeManager.skyStoreData = new global::Miraren.SkyStore.SkyStoreData { permanentOffers = System.Array.FindAll(generated, set => set.offers[0].id == dailyA || set.offers[0].id == dailyB) };
                long now = global::Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                game.storeManager.lastOfferPopupAt[dailyA] = now - 30 * 3600;
                game.storeManager.lastOfferPopupAt[dailyB] = now - 48 * 3600;
                List<string> chosen = new List<string>();
                // For each target, seeds from 1 are tried until Random.value × 15.5 is within 0.05
                // of it, then reseeded so the next draw repeats it: 5.4 is in A's share (up to
                // 5.5), 5.6 in B's.
                foreach (float roll in new[] { 5.4f, 5.6f })
                {
                    int seed = 0;
                    do { Random.InitState(++seed); } while (Mathf.Abs(Random.value * 15.5f - roll) > 0.05f);
                    Random.InitState(seed);
                    // Cleared so the update must choose again.
                    game.storeManager.nextPopupOfferId = null;
                    store.UpdatePopupOffer();
                    chosen.Add(game.storeManager.nextPopupOfferId);
                }
                Assert.Equal(new[] { dailyA, dailyB }, chosen);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_35_StoreButtonOpensTheStoreWithSoldOffersLastAndEmptyOfferAmmoRefillsOneCharge()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                StoreHudButton hudButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<StoreHudButton>();
                Assert.False(hudButton.button.gameObject.activeSelf);

                // Once the store unlocks (the first garden's quests played and its prestige, by taps), the popup-offer guide
                // shows the chosen offer; the player closes it.
                GardenPlayTests.PlayQuestsForHoney(context, 120, "Carrot001CropTemplate", "Tomato001CropTemplate");
                GardenPlayTests.PrestigeByTaps(context);
                for (int i = 0; i < 300; i++)
                    EngineLoop.RunFrame(1f / 30f);
                MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<StoreOfferPopupView>().CloseButton.onClick.Invoke();
                EngineLoop.RunFrame(1f / 30f);
                // Closing the popup clears the pending popup offer.
                Assert.Null(game.storeManager.nextPopupOfferId);

                // The HUD's store button, shown now, opens the store at its first tab with offers: the generated Permanent offers.
                Assert.True(hudButton.button.gameObject.activeSelf);
                hudButton.button.onClick.Invoke();
                StoreView store = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<StoreView>();
                Assert.Equal(StoreTabWidgetExt.OfferTypeToTabIndex(SkySpecialOfferType.Permanent), store.tabWidget.tabWidget.CurTabIndex);
                StoreOfferScroller scroller = (StoreOfferScroller)store.tabWidget.GetTab(SkySpecialOfferType.Permanent).scroller;
                Assert.NotEmpty(scroller.CellDatas);

                // Each toggle's tap shows its tab, save the house tab's, locked while no house is complete.
                UITabWidget tabs = store.tabWidget.tabWidget;
                void TapTab(SkySpecialOfferType type)
                {
                    tabs.GetTabToggle(StoreTabWidgetExt.OfferTypeToTabIndex(type)).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    EngineLoop.RunFrame(1f / 30f);
                }
                // Tabs are tapped last to first; the house tab is locked, so its tap leaves the
                // previous tab, i + 1, current.
                for (int i = tabs.GetTabCount() - 1; i >= 0; i--)
                {
                    tabs.GetTabToggle(i).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    EngineLoop.RunFrame(1f / 30f);
                    int shown = i == StoreTabWidgetExt.OfferTypeToTabIndex(SkySpecialOfferType.Decoration) ? i + 1 : i;
                    Assert.Equal(shown, tabs.CurTabIndex);
                    Assert.True(tabs.GetTabWidget(shown).gameObject.activeSelf);
                }

                // A gem cell asks for confirmation; accepting it with no gems opens the store at an offer selling gems.
                TapTab(SkySpecialOfferType.Paygo);
                System.Array.Find(store.GetComponentsInChildren<StoreItemCell>(), cell => cell.Offer.id == "PermanentCashSmall").purchaseButton.onClick.Invoke();
                OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                // With no gems, confirming returns to the store at its Permanent tab, in front.
                Assert.Same(store, overlays.GetFrontOverlay());
                Assert.Equal(StoreTabWidgetExt.OfferTypeToTabIndex(SkySpecialOfferType.Permanent), store.tabWidget.tabWidget.CurTabIndex);

                // The player gets gems by an IAP cell (the daily offer B, which sells gems for real money): it asks for
                // confirmation; accepting it with the store's approval: the server stand-in confirms it, the store's next
                // update grants it, and Adjust logs the purchase, the first one.
                TapTab(SkySpecialOfferType.Permanent);
                StoreItemCell iapCell = System.Array.Find(store.GetComponentsInChildren<StoreItemCell>(), cell => cell.Offer.id == SkyOfferDailyBGenerator.OFFER_ID);
                SkySpecialOffer iap = iapCell.Offer;
                // A local price of 4.99 is set before buying; the tracked events are cleared so
                // only this purchase's events are checked.
                UnityEngine.Purchasing.StoreController.localizedPrices[iap.cost.GetIAPProductId()] = 4.99m;
                AdjustSdk.Adjust.TrackedEvents.Clear();
                BuyIapCell(iapCell);
                Assert.Equal(1, game.storeManager.GetPurchaseCount(iap.id));
                Assert.Empty(game.storeManager.confirmedProductIds);
                Assert.Contains(AdjustSdk.Adjust.TrackedEvents, e => e.EventToken == global::Miraren.Analytics.SkyAdjustEventTokens.GetToken(global::Miraren.Analytics.SkyAdjustEvent.FirstPurchase));
                Assert.Contains(AdjustSdk.Adjust.TrackedEvents, e => e.EventToken == global::Miraren.Analytics.SkyAdjustEventTokens.GetToken(global::Miraren.Analytics.SkyAdjustEvent.NetRevPurchase));
                Assert.Contains(AdjustSdk.Adjust.TrackedEvents, e => e.EventToken == global::Miraren.Analytics.SkyAdjustEventTokens.GetToken(global::Miraren.Analytics.SkyAdjustEvent.ResourceGained) && e.CallbackParameters["SpecType"] == "Gem");

                // With the gems it gave, accepting the gem cell buys it: its ceremony, closed, gives the honey for its gems.
                double gems = (double)game.GetResourceCount(SpecType.Gem);
                double honey = (double)game.GetResourceCount(SpecType.Honey);
                TapTab(SkySpecialOfferType.Paygo);
                StoreItemCell cashCell = System.Array.Find(store.GetComponentsInChildren<StoreItemCell>(), cell => cell.Offer.id == "PermanentCashSmall");
                cashCell.purchaseButton.onClick.Invoke();
                overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                EngineLoop.RunFrame(1f / 30f);
                overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();
                EngineLoop.RunFrame(1f / 30f);
                // Cash small gives 55 honey and costs its gem price.
                Assert.Equal(honey + 55, (double)game.GetResourceCount(SpecType.Honey));
                Assert.Equal(gems - (double)cashCell.Offer.cost.dropCount, (double)game.GetResourceCount(SpecType.Gem));

                // A(sold), B, C(sold), D shows as B, D, A, C on the Permanent tab.
                TapTab(SkySpecialOfferType.Permanent);
                string[] ids = { SkyOfferNoAdsGenerator.OFFER_ID, SkyOfferX2GoldGenerator.OFFER_ID, SkyOfferDailyBGenerator.OFFER_ID, SkyOfferDailyCGenerator.OFFER_ID };
                // Four offers, at most one buy each; the first and third are sold. Unsold keep
                // their order first, then the sold: indices 1, 3, 0, 2.
                SkySpecialOffer[] offers = System.Array.ConvertAll(ids, id => new SkySpecialOffer { id = id, maxPurchaseCount = 1, cost = LootChest.ChestGems(10), buy = new LootChest[0] });
                offers[0].boughtCount = offers[2].boughtCount = 1;
                game.UpdateStoreData(new SkyStoreData { permanentOffers = new[] { new SkySpecialOfferSetBase("abcd", null, offers) }, limitedTimeOffers = new SkySpecialOfferSetBase[0] });
                Assert.Equal(new[] { ids[1], ids[3], ids[0], ids[2] }, scroller.CellDatas.ConvertAll(cell => ((StoreScrollerBaseExt.CellData)cell).id));

                ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.OfferAmmo;
                try
                {
                    // Ammo 0 and a last refill 370 s ago by the realtime clock give one charge and
                    // reset the refill time to now.
                    game.storeManager.offerAmmoCount = 0;
                    long now = (long)Time.realtimeSinceStartup;
                    game.storeManager.offerAmmoRefillAt = now - 370;
                    Assert.Equal(1, GuideAIPopupOfferSubController.GetOfferAmmoCount(game));
                    Assert.Equal(now, game.storeManager.offerAmmoRefillAt);
                }
                finally
                {
                    ClientConfig.config.abTestOverride = 0;
                }
            });
            Assert.DoesNotContain("Exception", output);
            // Error log lines also fail the test.
            Assert.DoesNotContain("Error:", output);
        }

        [Fact]
        public void AG_36_NoAdsIsNeverGenerated()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                SkyOfferGenerator noAds = SkyOfferGenerator.GetGeneratorByOfferId(SkyOfferNoAdsGenerator.OFFER_ID);
                // Even with no existing offer sets, the generator refuses; a forced generate
                // leaves no NoAds.
                Assert.False(noAds.IsCanGenerate(context, new List<global::Miraren.SkyStore.SkySpecialOfferSetBase>()));
                context.Ai.GetAISubController<SkyStoreGardenAISubController>().ForceGenerateStore();
                Assert.Null(context.Game.storeManager.skyStoreData.GetOfferById(SkyOfferNoAdsGenerator.OFFER_ID));

                // The opened store's Permanent toggle shows the daily offers, and no NoAds (the store opens in the second
                // garden: the player plays the first through).
                GardenPlayTests.PlayGardensThrough(context, 1);
                EngineLoop.RunFrame(0.25f);
                UIButton hudButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<StoreHudButton>().button;
                Assert.True(hudButton.gameObject.activeSelf);
                hudButton.onClick.Invoke();
                StoreView store = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<StoreView>();
                store.tabWidget.tabWidget.GetTabToggle(StoreTabWidgetExt.OfferTypeToTabIndex(SkySpecialOfferType.Permanent)).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(1f / 30f);
                List<string> shown = store.GetComponentsInChildren<StoreItemCell>().Select(cell => cell.Offer.id).ToList();
                Assert.Contains(SkyOfferDailyAGenerator.OFFER_ID, shown);
                Assert.DoesNotContain(SkyOfferNoAdsGenerator.OFFER_ID, shown);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_37_EventPacksTakeTheirShareOfTheEventWindow()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                GardenGame game = context.Game;
                SkyStoreGardenAISubController store = context.Ai.GetAISubController<SkyStoreGardenAISubController>();
                // Stats are set before any store generation.
                game.SetPlayerStat(PlayerStat.UnlockLevel, 1);
                game.SetPlayerStat(PlayerStat.MainChapter, 2);
                game.SetPlayerStat(PlayerStat.StarCount, 2);

                // The shipped merge event runs from 1 to 15 March: its starter sells in the first quarter, its catch-up in the last.
                long march = new System.DateTimeOffset(2027, 3, 1, 0, 0, 0, System.TimeSpan.Zero).ToUnixTimeSeconds();
                StartTests.SetClock(2027, 3, 2);
                game.mergeEventManager.ResetToNewEvent("MergeMagicSchool_2027_03");
                store.ForceGenerateStore();
                global::Miraren.SkyStore.SkySpecialOfferSet starter = (global::Miraren.SkyStore.SkySpecialOfferSet)System.Array.Find(game.storeManager.skyStoreData.mergeOfferSets, set => set.id == "MergeStarter");
                // The event spans 14 days; a quarter is 3.5 days, 302400 s, so the starter runs
                // from the window start to +302400.
                Assert.Equal(new[] { march, march + 302400 }, new[] { starter.start.ToUnixTimeSeconds(), starter.end.ToUnixTimeSeconds() });
                StartTests.SetClock(2027, 3, 13);
                store.ForceGenerateStore();
                global::Miraren.SkyStore.SkySpecialOfferSetBase catchUp = System.Array.Find(game.storeManager.skyStoreData.mergeOfferSets, set => set.id == "MergeCatchUp");
                // Near the window's end, the catch-up offer's first buy is 1200.
                Assert.Equal(1200.0, (double)catchUp.offers[0].buy[0].dropCount);

                // The pet event, 1 to 15 April, sells its bear skin for the first quarter.
                StartTests.SetClock(2027, 4, 2);
                game.petEventManager.ResetToNewEvent("PetGeneric_2027_04");
                store.ForceGenerateStore();
                global::Miraren.SkyStore.SkySpecialOfferSet petSkin = (global::Miraren.SkyStore.SkySpecialOfferSet)System.Array.Find(game.storeManager.skyStoreData.petOfferSets, set => set.offers[0].id == SkyOfferPetBearSkinGenerator.OFFER_ID);
                // The pet window's quarter is the same 302400 s.
                Assert.Equal(new System.DateTimeOffset(2027, 4, 1, 0, 0, 0, System.TimeSpan.Zero).ToUnixTimeSeconds() + 302400, petSkin.end.ToUnixTimeSeconds());

                // The pride festival, 1 to 22 June, sells its bear skin for the first third.
                long june = new System.DateTimeOffset(2027, 6, 1, 0, 0, 0, System.TimeSpan.Zero).ToUnixTimeSeconds();
                StartTests.SetClock(2027, 6, 2);
                game.festivalManager.eventId = "FestPride_2027";
                store.ForceGenerateStore();
                global::Miraren.SkyStore.SkySpecialOfferSet skin = (global::Miraren.SkyStore.SkySpecialOfferSet)System.Array.Find(game.storeManager.skyStoreData.festOfferSets, set => set.offers[0].id == SkyOfferFestivalBearSkinGenerator.GetOfferIdByFestivalType(FestivalType.Pride));
                // A 21-day festival's third is 7 days.
                Assert.Equal(new[] { june, june + 7 * Day }, new[] { skin.start.ToUnixTimeSeconds(), skin.end.ToUnixTimeSeconds() });
            });
        }

        [Fact]
        public void AG_41_OneDecorShopGuestVisitsOnceTwoFloorsAreOpenItsTapOpensTheShopAndAVanishedOneIsRetried()
        {
            string output = StartTests.Run(() =>
            {
                // A player past the onboarding guides, so no tutorial holds the input.
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                DailyDecorShopGardenAISubController shop = context.Ai.GetAISubController<DailyDecorShopGardenAISubController>();
                ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.October2026DecorShop;
                try
                {
                    game.SetPlayerStat(PlayerStat.PlayerLevel, 1);
                    // With one floor open a tick spawns nothing (id 0).
                    Assert.Equal(1, game.CalcNumFloorsUnlocked());
                    shop.OnUpdateFourFPS(context, 0.25f);
                    Assert.Equal(0, shop.liveGuestInstanceId);

                    game.UnlockFloorOnly("Carrot001CropTemplate");
                    // Opening a second floor spawns a guest; another tick keeps the same id, so no
                    // second guest appears.
                    shop.OnUpdateFourFPS(context, 0.25f);
                    long guest = shop.liveGuestInstanceId;
                    Assert.NotEqual(0, guest);
                    shop.OnUpdateFourFPS(context, 0.25f);
                    Assert.Equal(guest, shop.liveGuestInstanceId);
                    Unit guestUnit = game.GetUnit(guest);
                    for (int frame = 0; frame < 300 && !(guestUnit.unitState is UnitStateDecorShopGuestWaitForClick); frame++)
                    {
                        EngineLoop.RunFrame(0.1f);
                    }
                    Assert.IsType<UnitStateDecorShopGuestWaitForClick>(guestUnit.unitState);
                    // The waiting guest's HUD shortcut shows; its tap brings the camera to the guest and opens the shop.
                    EngineLoop.RunFrame(0.25f);
                    DecorShopGuestHudButton shortcut = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<DecorShopGuestHudButton>();
                    Assert.True(shortcut.gameObject.activeSelf);
                    shortcut.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    for (int frame = 0; frame < 30 && UIDailyDecorShopOverlayExt.GetOpenedOverlay() == null; frame++)
                        EngineLoop.RunFrame(0.1f);
                    UIDailyDecorShopStoreView store = UIDailyDecorShopOverlayExt.GetOpenedOverlay().storeView;
                    // The shop lists 20 decor.
                    Assert.Equal(20, store.slotWidget.scroller.DecorIds.Count);
                    // A honey-priced cell is picked and 1000 honey granted so the buy can pay.
                    UIHouseDecorCell cell = System.Array.Find(store.slotWidget.scroller.GetComponentsInChildren<UIHouseDecorCell>(), c => DailyDecorShopController.GetShopCost(game, HouseDecorTemplate.GetById(c.TemplateId)).specType == SpecType.Honey);
                    game.ModifyResourceCount(SpecType.Honey, new IdleNum(1000), global::Miraren.Analytics.AnalyticsSource.LOOTBOX);
                    cell.button.onClick.Invoke();
                    Assert.Equal(cell.TemplateId, store.buyWidget.DecorId);
                    store.buyWidget.buyButton.onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                    Assert.Equal(1, game.houseManager.GetHouseDecorOwnedCount(cell.TemplateId));
                    EngineLoop.RunFrame(0.25f);
                    // After the buy, a frame hides the shortcut.
                    Assert.False(shortcut.gameObject.activeSelf);

                    // The guest is removed from the lounge's units; the next tick clears the id
                    // and waits 5 s before retrying.
                    game.floorManager.GetFloor("LoungeFloorDef").unitsManager.units.Remove(guest);
                    shop.OnUpdateFourFPS(context, 0.25f);
                    Assert.Equal(0, shop.liveGuestInstanceId);
                    Assert.Equal(5f, shop.spawnRetryWaitSec);
                }
                finally
                {
                    ClientConfig.config.abTestOverride = 0;
                }
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_45_DropCoinGuideDropsOneCoinAfter1_5SecondsThenFiveMoreAndThePerkGuideNeedsTheFirstPerkAffordable()
        {
            string output = StartTests.Run(() =>
            {
                // A new player past the house intro: the first-crop guide's hand is on the floor; its tap opens
                // the unlock widget, and once it unlocks the floor the drop-coin guide runs.
                StartTests.SetGardenTestDay();
                new GameObject("MetaManager").AddComponent<global::MetaManager>();
                GardenLogicContext context = new GameObject("GardenGameManager").AddComponent<GardenGameManager>().context;
                GardenGame game = context.Game;
                // Only the house intro is marked done, so the early guides still run.
                game.guideManager.completedGuideIds.Add(GuideAIHouseIntroTutorialSubController.TUTORIAL_ID);
                EngineLoop.RunFrame(0.1f);
                TutorialView tutorial = global::MetaManager.MetaView.GetSubView<TutorialSubView>().TutorialView;
                GardenSubView gardenSubView = context.View.GetSubView<GardenSubView>();
                SelectableObject floorTap = gardenSubView.GardenView.GetFloorView("Carrot001CropTemplate").selectableObj;
                Assert.Same(floorTap.gameObject, tutorial.HandPointerTarget.gameObject);
                // Pointer down then up taps the floor; the unlock widget's button unlocks it.
                floorTap.OnPointerDown();
                floorTap.OnPointerUp();
                gardenSubView.FloorUnlockHoverWidget.unlockButton.onClick.Invoke();
                Assert.True(game.IsFloorUnlocked("Carrot001CropTemplate"));
                // The lounge's box is where the coins drop; fetched before counting.
                ItemBox box = game.floorManager.GetFloor("LoungeFloorDef").itemBoxManager.GetOrAddItemBox("MamaBearItemBox");
                EngineLoop.RunFrame(0.1f);
                Assert.Contains(GuideAIGardenUnlockFirstCropTutorialSubController.TUTORIAL_ID, game.guideManager.completedGuideIds);
                List<int> coins = new List<int>();
                // Frames in tenths: 13 (1.3 s) gives no coin, 2 more (1.5 s) one, 230 more give 6
                // to 30.
                foreach (int tenths in new[] { 13, 2, 230 })
                {
                    for (int i = 0; i < tenths; i++)
                        EngineLoop.RunFrame(0.1f);
                    coins.Add(box.numItems);
                }
                // The guide drops 1 then 5 more; your avatar and your partner, who work the garden, harvest more (how many
                // depends on their random walks).
                Assert.Equal(new[] { 0, 1 }, coins.GetRange(0, 2));
                Assert.InRange(coins[2], 6, 30);

                // The player presses the coins the hand points at, then levels the floor up from the widget its tap opens.
                ItemBoxMultiView boxView = (ItemBoxMultiView)context.View.GetSubView<ItemsSubView>().GetItemBoxView("MamaBearItemBox");
                Assert.Same(boxView.UiItemBoxView.button.gameObject, tutorial.HandPointerTarget.gameObject);
                boxView.UiItemBoxView.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Same(floorTap.gameObject, tutorial.HandPointerTarget.gameObject);
                floorTap.OnPointerDown();
                floorTap.OnPointerUp();
                gardenSubView.FloorLevelUpWidget.levelUpButton.OnPointerDown();
                gardenSubView.FloorLevelUpWidget.levelUpButton.OnPointerUp();
                floorTap.OnPointerDown();
                floorTap.OnPointerUp();
                EngineLoop.RunFrame(0.1f);
                Assert.Equal(1, game.floorManager.GetFloor("Carrot001CropTemplate").lvl);
                Assert.Contains(GuideAIGardenManualFloorLvlTutorialSubController.TUTORIAL_ID, game.guideManager.completedGuideIds);

                GuideAIGardenManualPerkUpgradeTutorialSubController perkGuide = (GuideAIGardenManualPerkUpgradeTutorialSubController)GuideAISubController.controllers.Find(guide => guide is GuideAIGardenManualPerkUpgradeTutorialSubController);
                // One option: a perk costing 500 gold. Gold set to exactly 499 leaves no target;
                // one more gold makes it affordable.
                AutoUpgradeOption first = new AutoUpgradeOption();
                first.Set(AutoUpgradeType.Perk, SpecType.Gold, "Carrot001CropTemplate", 1, new IdleNum(500));
                game.perkUpgradeOptionsAvailable = new List<AutoUpgradeOption> { first };
                game.perkUpgradeOptionsShort = null;
                game.ModifyResourceCount(SpecType.Gold, new IdleNum(499) - game.GetResourceCount(SpecType.Gold), global::Miraren.Analytics.AnalyticsSource.LOOTBOX);
                Assert.True(perkGuide.GetTgtPerkToUpgrade(context).IsNull());
                game.ModifyResourceCount(SpecType.Gold, new IdleNum(1), global::Miraren.Analytics.AnalyticsSource.LOOTBOX);
                Assert.False(perkGuide.GetTgtPerkToUpgrade(context).IsNull());

                // The invite-neighbour guide's hand is on the HUD's neighbour button; its screen opens, the couple talk,
                // and inviting the free couple from its cell closes the screen and completes the guide.
                NeighborHudButton neighborButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<NeighborHudButton>();
                Assert.Same(neighborButton.button.gameObject, tutorial.HandPointerTarget.gameObject);
                neighborButton.button.onClick.Invoke();
                // 20 frames of 0.1 s, advancing any speech so the couple's talk ends.
                for (int i = 0; i < 20; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                    if (tutorial.SpeechDialog?.IsDisplayed == true)
                        tutorial.SpeechDialog.MoveToNext();
                }
                // The free couple is the cell whose cost is null.
                NeighborSelectView selectView = (NeighborSelectView)global::MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay();
                ((NeighborCell)System.Array.Find(selectView.scroller.enhancedGrid.GetActiveCells(), cell => ((NeighborCell)cell).Neighbor.cost == null)).buttonFree.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Contains(GuideAIGardenInviteNeighborTutorialSubController.TUTORIAL_ID, game.guideManager.completedGuideIds);

                // The hand moves to the HUD's perks button; its screen opens, and buying the first perk completes the guide.
                game.perkUpgradeOptionsAvailable = game.perkUpgradeOptionsShort = null;
                // Gold for the first manual perk is granted so the guide can move on.
                game.ModifyResourceCount(SpecType.Gold, game.GetManualPerkList()[0].cost, global::Miraren.Analytics.AnalyticsSource.LOOTBOX);
                GardenPerksHudButton perksButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<GardenPerksHudButton>();
                for (int i = 0; i < 5 && tutorial.HandPointerTarget?.gameObject != perksButton.button.gameObject; i++)
                    EngineLoop.RunFrame(0.1f);
                Assert.Same(perksButton.button.gameObject, tutorial.HandPointerTarget.gameObject);
                perksButton.button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                UIGardenPerksView perksView = (UIGardenPerksView)global::MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay();
                UIGardenPerkCell perkCell = (UIGardenPerkCell)perksView.scroller.enhancedGrid.GetActiveCells()[0];
                perkCell.buyButton.onClick();
                EngineLoop.RunFrame(0.1f);
                Assert.Contains(GuideAIGardenManualPerkUpgradeTutorialSubController.TUTORIAL_ID, game.guideManager.completedGuideIds);

                // Levelling the carrot floor to 10 fills the first quest; the hand moves to the HUD's quest button, whose tap completes the guide.
                QuestHudButton questButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<QuestHudButton>();
                // Ten million gold so levelling never runs short.
                game.GrantLoot(LootChest.ChestGold(new IdleNum(1e7)));
                // Opens the widget, presses level up at most 20 times until the level is reached,
                // then taps the floor again.
                void LevelCarrotTo(int lvl)
                {
                    floorTap.OnPointerDown();
                    floorTap.OnPointerUp();
                    for (int i = 0; i < 20 && game.floorManager.GetFloor("Carrot001CropTemplate").lvl < lvl; i++)
                    {
                        gardenSubView.FloorLevelUpWidget.levelUpButton.OnPointerDown();
                        gardenSubView.FloorLevelUpWidget.levelUpButton.OnPointerUp();
                        EngineLoop.RunFrame(0.1f);
                    }
                    floorTap.OnPointerDown();
                    floorTap.OnPointerUp();
                }
                LevelCarrotTo(10);
                for (int i = 0; i < 30 && tutorial.HandPointerTarget?.gameObject != questButton.button.gameObject; i++)
                    EngineLoop.RunFrame(0.1f);
                Assert.Same(questButton.button.gameObject, tutorial.HandPointerTarget.gameObject);
                questButton.button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Contains(GuideAIGardenFirstQuestTutorialSubController.TUTORIAL_ID, game.guideManager.completedGuideIds);

                // The quest's chest is closed; levelling the carrot floor to 17 runs the watch-ad-boost guide, which shows the ad-boost button.
                for (int i = 0; i < 5; i++) { EngineLoop.RunFrame(0.1f); global::MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChestOpeningView>()?.closeButton.onClick.Invoke(); }
                LevelCarrotTo(17);
                for (int i = 0; i < 10; i++)
                    EngineLoop.RunFrame(0.1f);
                Assert.Contains(GuideAIGardenWatchAdBoostTutorialSubController.TUTORIAL_ID, game.guideManager.completedGuideIds);
                Assert.True(context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<AdBoostHudButton>().gameObject.activeSelf);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheHudTickShowsTheBattlePassButtonOnceASeasonStarts()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                BattlePassHudButton hudButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<BattlePassHudButton>();
                Assert.False(hudButton.gameObject.activeSelf);
                BattlePassDef season = BattlePassDef.GetById(GardenStartTemplates.BATTLE_PASS_ID);
                System.TimeSpan original = global::Miraren.ServerTimeSubManager.serverOffset;
                try
                {
                    // A minute before the season starts the unlocked pass has no season; at its start the button shows.
                    StartTests.SetClock(System.DateTimeOffset.FromUnixTimeSeconds(season.startAt - 60));
                    // A minute before the start, level 3 unlocks the pass but no season, so the
                    // button stays hidden.
                    context.Game.SetPlayerStat(PlayerStat.PlayerLevel, 3);
                    for (int frame = 0; frame < 10; frame++)
                        EngineLoop.RunFrame(0.1f);
                    Assert.False(hudButton.gameObject.activeSelf);
                    StartTests.SetClock(System.DateTimeOffset.FromUnixTimeSeconds(season.startAt));
                    for (int frame = 0; frame < 10; frame++)
                        EngineLoop.RunFrame(0.1f);
                    Assert.Equal(GardenStartTemplates.BATTLE_PASS_ID, hudButton.BattlePassId);
                    Assert.True(hudButton.gameObject.activeSelf);
                }
                finally
                {
                    global::Miraren.ServerTimeSubManager.serverOffset = original;
                }
            });
            Assert.DoesNotContain("Exception", output);
        }
    }
}
