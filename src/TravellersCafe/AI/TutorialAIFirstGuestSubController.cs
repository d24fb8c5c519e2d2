/*
 * Runs the first-guest tutorial as a coroutine. It spawns one guest with faster movement and a
 * lower cook time multiplier, then guides the player through dialogs and taps until the first
 * table is bought, food is ordered and an acorn pickup is collected. Each step yields until the
 * overlay, decor slot, view component or item it depends on exists, so the steps must stay in this
 * order. Analytics steps are logged as milestones pass. At the very end the guest's speed and cook
 * multipliers and the input lock are undone.
 */
using System;
using System.Collections;
using I2.Loc;
using System.Collections.Generic;
using FixMath.NET;
using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAIFirstGuestSubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "FirstGuest";

        /// <summary>
        /// A 166 percent factor applied to the tutorial guest's move speed while the tutorial runs;
        /// the end of ExecuteTutorial divides it back out so the guest returns to its normal speed.
        /// </summary>
        private static SkyNum tutorialMoveSpeed = SkyNumUtil.Percent(166);
        /// <summary>
        /// Halves the tutorial guest's cook time multiplier while the tutorial runs; the end of
        /// ExecuteTutorial divides by the same value, so 1.0 becomes 0.5 and then 1.0 again.
        /// </summary>
        private static SkyNum tutorialCookSecMul = SkyNumUtil.Percent(50);

        private bool isRequestingPolicy = false;

        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId()
        {
            return "BuildMenu";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            AIDispatchCoreGame aiDispatchCoreGame = context.ai.aiCoreGame as AIDispatchCoreGame;
            // Polls once per frame until the dispatcher queue to main is below its maximum
            // capacity, and only then unlocks and creates the guest.
            while (aiDispatchCoreGame.aiDispatcherQueueToMain.IsMaxCapacity(context) == true)
            {
                yield return null;
            }

            // The guest template is unlocked before CreateNewGuest is asked to spawn a guest from
            // it.
            context.game.guestsManager.UnlockGuest("CampingRabbitGuestUnitData");
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");
            long guestUnitId = context.ai.CreateNewGuest("CampingRabbitGuestUnitData", null, null, null, true);
            Unit guestUnit = context.game.GetUnitByInstanceId(guestUnitId);

            // SkyNum goes through double to become the Fix64 that movespeed.mul uses; any change
            // here must stay paired with the division near the end.
            guestUnit.movespeed.mul *= (Fix64)tutorialMoveSpeed.ToDouble();
            guestUnit.cookSecMul *= tutorialCookSecMul;

            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            // The input lock is held from here until EndInputLock at the end, so the player acts
            // only through the guided taps.
            TutorialSubViewController.StartInputLock();
            SkyAssetPrefab asset = new SkyAssetPrefab(AssetLoadType.Resources, new string[]
            {
                "cutscenes/intro/prefabs", "LetterOverlay_Intro"
            });
            yield return CutsceneViewUtil.OpenOverlay(asset, 0.2f, 1.2f, 2f, null);
            MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();
            // The lock is taken again after ClearOverlays, before the first dialog.
            TutorialSubViewController.StartInputLock();
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_CRY, UnitSpeechBubble.Position.Bottom, ScriptLocalization.Tutorial_FirstGuest.A_ChefDisappointed)));
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "chef_dialog_a");
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Top, ScriptLocalization.Tutorial_FirstGuest.B_PromoterInterrupt, ScriptLocalization.Tutorial_FirstGuest.C_PromoterNeedTable)));
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "promoter_dialog_a");
            HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
            // The helpers take a function rather than the button itself, so the target is looked
            // up whenever the helper calls it.
            Func<MonoBehaviour> targetFunc = delegate()
            {
                return hudView.upgradeButton.button;
            };
            TutorialSubViewController.HighlightOptions highlightOptions = new TutorialSubViewController.HighlightOptions();
            highlightOptions.leftMargin = 5f;
            highlightOptions.rightMargin = 5f;
            highlightOptions.topMargin = 70f;
            highlightOptions.botMargin = 50f;
            yield return TutorialSubViewController.TapWithHighlightAndSpeechBubble(context.view, tutorialView, targetFunc, FloatMessage.ToMessage(ScriptLocalization.Tutorial_FirstGuest.Guide04), highlightOptions, new TutorialSubViewController.SpeechBubbleOptions
            {
                followOffset = new Vector2(0f, 0.3f),
                arrowDir = SpeechBubble.PointerDirection.Up
            });
            // Tapping the upgrade button opens the decor upgrade overlay. This waits a frame at a
            // time until that overlay is in front, because upgradeView below is read from it.
            while ((MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is DecorUpgradeView) == false)
            {
                yield return null;
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 5, "tapped_decor_upgrade");
            DecorUpgradeView upgradeView = (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as DecorUpgradeView);
            // The room scroller must finish initializing before ScrollTo can find the table slot.
            yield return upgradeView.roomScroller.WaitForInitializeDone();
            Func<MonoBehaviour> targetFunc2 = delegate()
            {
                // Scrolls the list to the table slot each time the target is requested; the
                // null-conditional yields null when ScrollTo returns no entry.
                return upgradeView.ScrollTo("CafeTable2DecorSlotData")?.button;
            };
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, targetFunc2, default(TutorialSubViewController.TapHandOptions));
            while ((MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is DecorPurchaseView) == false)
            {
                yield return null;
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 6, "tapped_table_slot");
            DecorPurchaseView purchaseView = (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as DecorPurchaseView);
            // Scrolls to and preselects the farm table, so the only action left for the player is
            // the buy button.
            purchaseView.ScrollTo("CafeTable2FarmDecorData");
            purchaseView.SelectDecor("CafeTable2FarmDecorData");
            Func<MonoBehaviour> targetFunc3 = delegate()
            {
                return purchaseView.buyButton;
            };
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, targetFunc3, default(TutorialSubViewController.TapHandOptions));
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 7, "bought_table");
            DecorSlot table1DecorSlot = context.game.GetDecorSlot("CafeTable2DecorSlotData");
            // The purchased table exists as a unit only once the slot's childUnitId turns
            // positive; until then there is no unit to look up.
            while (table1DecorSlot.childUnitId <= 0)
            {
                yield return null;
            }
            Unit tableUnit1 = context.game.GetUnitByInstanceId(table1DecorSlot.childUnitId);
            UnitView tableUnitView1 = context.view.GetUnitView(tableUnit1.GetInstanceId());
            UnitViewCompCafeOrderFood orderFoodComp1 = tableUnitView1.GetUnitViewComp<UnitViewCompCafeOrderFood>();
            // The order button on the table view can appear later than the unit view, so this
            // waits for it before pointing at the table.
            while (orderFoodComp1.orderFoodButton == null)
            {
                yield return null;
            }
            Func<MonoBehaviour> targetFunc4 = delegate()
            {
                return tableUnitView1.GetSelectButton();
            };
            TutorialSubViewController.TapHandOptions tapHandOptions = new TutorialSubViewController.TapHandOptions();
            tapHandOptions.offset = new Vector2(-0.2f, 1f);
            tapHandOptions.pointerDir = TutorialPointer.PointOrientation.Right;
            yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, targetFunc4, FloatMessage.ToMessage(ScriptLocalization.Tutorial_FirstGuest.D_GuideTakeOrder), tapHandOptions, new TutorialSubViewController.SpeechBubbleOptions
            {
                followOffset = new Vector2(-0.5f, -0.5f),
                arrowDir = SpeechBubble.PointerDirection.Down
            });
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 8, "ordered_food");
            // The chef dialog starts only once at least one item in the acorn pickup group exists.
            while (context.game.itemsManager.CountItemsByGroupId("CafeTablePickup1-ACORN") <= 0)
            {
                yield return null;
            }
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Bottom, ScriptLocalization.Tutorial_FirstGuest.E_ChefCollectAcorns)));
            List<Item> acornItems = context.game.itemsManager.GetItemsByGroupId("CafeTablePickup1-ACORN");
            Item firstAcornItem = acornItems[0];
            string firstAcornInstanceId = firstAcornItem.GetInstanceId();
            ItemView firstAcornItemView = context.view.GetItemView(firstAcornInstanceId);
            // Builds one box covering every acorn that has a view. The first view found seeds the
            // bounds, and each later one is merged in with Encapsulate, so two acorns side by side
            // give a box spanning both.
            Bounds highlightBounds = default(Bounds);
            bool hasHighlightBounds = false;
            foreach (Item acornItem in acornItems)
            {
                ItemView acornView = context.view.GetItemView(acornItem.GetInstanceId());
                if (acornView != null)
                {
                    if (hasHighlightBounds == false)
                    {
                        highlightBounds = acornView.GetBounds();
                        hasHighlightBounds = true;
                    }
                    else
                    {
                        highlightBounds.Encapsulate(acornView.GetBounds());
                    }
                }
            }

            Func<MonoBehaviour> targetFunc5 = delegate()
            {
                return context.view.GetItemView(firstAcornInstanceId)?.GetSelectButton();
            };
            // The highlight is anchored on the first acorn. The offset moves it from that acorn's
            // position to the centre of the merged box, and overrideWorldSize stretches it over
            // all the acorns.
            yield return TutorialSubViewController.TapWithHighlightAndSpeechBubble(context.view, tutorialView, targetFunc5, FloatMessage.ToMessage(ScriptLocalization.Tutorial_FirstGuest.Guide07), new TutorialSubViewController.HighlightOptions
                {
                    isOverrideWorldSize = true,
                    overrideWorldSize = highlightBounds.size,
                    offset = highlightBounds.center - firstAcornItemView.transform.position
                }, new TutorialSubViewController.SpeechBubbleOptions());
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 9, "picked_up_acorn");
            // Reverses the two multipliers applied after the guest was created, in the opposite
            // order.
            guestUnit.cookSecMul /= tutorialCookSecMul;
            guestUnit.movespeed.mul /= (Fix64)tutorialMoveSpeed.ToDouble();
            TutorialSubViewController.EndInputLock();
        }
    }
}
