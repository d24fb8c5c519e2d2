/*
 * Runs a summer special guest that, once clicked, shows an intro dialog only before the guest is
 * unlocked, then a confirm dialog, and then a plane minigame overlay. Accepting builds a
 * UnitStateSummerGame whose timed-event count passed to the spawn generator drops as today's
 * visits rise. When the overlay reports tokens, HandleRewardGain offers an ad to double them,
 * plays the loot animations and grants them. HandleSummerLeaves, reached on decline or after the
 * reward, ends the special-unit action, reports the visit to the base class and releases the
 * tutorial and pause locks taken on click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;
using Miraren.TravellersCafe.View.LiveEvent.Summer;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffSummer : BuffLimitedVisit
    {
        public const int MAX_CHARGES = 3;
        /// <summary>
        /// Copied into each new UnitStateSummerGame's totalGameSec.
        /// </summary>
        private int totalGameSec = 60;
        private enum SpawnEventCategory
        {
            Plane,
            Special,
            Bomb,
        }

        /// <summary>
        /// Passes 14400 and MAX_CHARGES to the BuffLimitedVisit base.
        /// </summary>
        public BuffSummer() : base(14400, MAX_CHARGES)
        {
        }

        /// <summary>
        /// The first update sets up UnitStateSpecialWaitForClick. A click is handled only once,
        /// because the branch below replaces that state straight away.
        /// </summary>
        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            Unit unit = context.game.GetUnitByInstanceId(unitInstanceId);
            AIUnit aiUnit = context.ai.GetAIUnit(unit.instanceId);
            int specialUnitActionIndex = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (specialUnitActionIndex < 0)
                return;

            AIActionSpecialUnit specialUnitAction = aiUnit.GetAIActionByIndex(specialUnitActionIndex) as AIActionSpecialUnit;
            if (specialUnitAction.status == AIActionStatus.END)
                return;

            // Set the wait for click state
            if (unit.unitState == null)
            {
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
                return;
            }
            else if (unit.unitState is UnitStateSpecialWaitForClick && (unit.unitState as UnitStateSpecialWaitForClick).isClicked)
            {
                // Both locks are keyed by the class name, and HandleSummerLeaves decrements them
                // with the same keys.
                context.ai.tutorialAI.IncTutorialLock(nameof(BuffSummer) + ".Game");
                context.ai.IncPauseLock(nameof(BuffSummer) + ".Game");

                // The intro plays only until the guest is unlocked.
                if (!context.game.IsGuestUnlocked(nameof(SummerSpecialUnitData)))
                {
                    unit.SetUnitState(new UnitStateDialog());
                    context.view.StartCoroutine(IntroDialog(context, GetIntroDialogSequence(),
                        () => HandleSetStateConfirmationDialog(context, unit)));
                }
                else
                {
                    HandleSetStateConfirmationDialog(context, unit);
                }
                return;
            }
        }

        private void HandleSetStateConfirmationDialog(GameLogicContext context, Unit unit)
        {

            // Set state to temporarily disable other interactions while dialog active.
            unit.SetUnitState(new UnitStateSpecialUnitSetup());

            // Accepting starts the game, while declining ends the visit and releases the locks
            // without a reward.
            OpenConfirmDialog(
                acceptedCallback: () => HandleSetStateSummerGame(context, unit),
                rejectedCallback: () => HandleSummerLeaves(context, unit));
        }

        private void HandleSetStateSummerGame(GameLogicContext context, Unit unit)
        {
            var timesVisitedToday = GetTimesVisitedToday(context.game);

            // Counts by visits today: 0 gives 12, 1 or 2 give 10, 3 gives 8, and 4 or more give 6,
            // with the index capped at the last entry.
            int[] timedEvents = new int[6] { 12, 10, 10, 8, 6, 6 };

            int timesVisitedTodayClamped = Mathf.Max(0, timesVisitedToday);
            timesVisitedTodayClamped = Mathf.Min(timesVisitedToday, timedEvents.Length - 1);

            var sUnitState = new UnitStateSummerGame()
            {
                totalGameSec = this.totalGameSec,
                planeSpawnData = BuffPlanes.GeneratePlaneSpawns(context.game.Random, timedEvents[timesVisitedTodayClamped])
            };
            // The state must be set before OpenGameOverlay, because the overlay reads it back from
            // the unit.
            unit.SetUnitState(sUnitState);

            OpenGameOverlay(context, unit);
        }

        private void HandleSummerLeaves(GameLogicContext context, Unit unitOwner)
        {
            unitOwner.SetUnitState(null);

            var aiUnit = context.ai.GetAIUnit(unitOwner.instanceId);
            int specialUnitActionIndex = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (specialUnitActionIndex < 0)
                return;

            AIActionSpecialUnit specialUnitAction = aiUnit.GetAIActionByIndex(specialUnitActionIndex) as AIActionSpecialUnit;
            specialUnitAction.isUsed = true;
            // Marking the action ENDed makes OnBuffUpdate return early from then on.
            specialUnitAction.status = AIActionStatus.END;

            // Both the decline path and the finished-game path end here, so the visit is reported
            // once either way.
            OnUnitVisitDone(context.game);

            context.ai.tutorialAI.DecTutorialLock(nameof(BuffSummer) + ".Game");
            context.ai.DecPauseLock(nameof(BuffSummer) + ".Game");
        }

        private SpecialGuestConfirmDialog OpenConfirmDialog(
            Action acceptedCallback,
            Action rejectedCallback)
        {
            var assetPrefab = new SkyAssetPrefab(AssetLoadType.ConstAssets_EventRoots, "liveevent/staticstore/summer/prefabs", "SummerGameConfirmDialog");
            // Instantiates the confirm dialog from the event asset root and wires both callbacks
            // into it before opening it.
            SpecialGuestConfirmDialog dialog = SpecialGuestViewUtil.InstantiateConfirmDialog(assetPrefab, acceptedCallback, rejectedCallback);
            dialog.Open();

            return dialog;
        }

        public void OpenGameOverlay(GameLogicContext context, Unit unit)
        {
            var overlayAssetPrefab = new SkyAssetPrefab(AssetLoadType.ConstAssets_EventRoots, "liveevent/staticstore/summer/prefabs", "SummerGameOverlay");
            var gameOverlay = UIOverlayController.instance.CreateOverlay<SpecialGuestPlaneFoxOverlay>(overlayAssetPrefab);
            // The cast with "as" yields null unless HandleSetStateSummerGame has already set a
            // UnitStateSummerGame.
            gameOverlay.Initialize(context.game, context.view, unit.unitState as UnitStateSummerGame);
            gameOverlay.Open();

            gameOverlay.onGameDone -= (int tokenGained) => OnGameDone(context, gameOverlay, unit, tokenGained);
            gameOverlay.onGameDone += (int tokenGained) => OnGameDone(context, gameOverlay, unit, tokenGained);
        }

        private void OnGameDone(GameLogicContext context, SpecialGuestPlaneFoxOverlay gameOverlay, Unit unit, int tokenGained)
        {
            context.view.StartCoroutine(HandleRewardGain(context, gameOverlay, unit, tokenGained));
        }

        /// <summary>
        /// Virtual so that a subclass can grant a different token chest from the same game.
        /// </summary>
        protected virtual LootData.Chest ChestEventToken(int tokenGained)
        {
            return LootData.Chest.ChestEventTokenSummer(tokenGained);
        }

        private IEnumerator HandleRewardGain(GameLogicContext context, SpecialGuestPlaneFoxOverlay gameOverlay,
            Unit unit, int tokenGained)
        {
            var finalReward = ChestEventToken(tokenGained);

            // Wait for the user to decline or accept watching ad.
            bool isDialogDone = false;
            bool isWatchAdSuccess = false;

            // The accept callback starts an ad, and the decline callback finishes straight away.
            SummerGameOverlayController.OpenCollectRewardsDialog(context.game, context.view, finalReward,
               () =>
               {
                   context.ai.WatchAd("SpecialGuest_Summer", Miraren.Ads.SkyAdsCategory.STORE_BONUS, (bool result) =>
                   {
                       isWatchAdSuccess = result;
                       isDialogDone = true;
                   });
               }, () =>
               {
                   isDialogDone = true;
               });
            // The dialog and the ad report back only through callbacks, so this polls once per
            // frame.
            while (!isDialogDone)
                yield return null;

            if (isWatchAdSuccess)
            {
                // A successful ad doubles the tokens.
                finalReward.dropCount *= 2;
            }

            // Wait for the loot gain to finish.
            bool isLootGainDone = false;
            LootGainSubView lootGainView = context.view.GetSubView<LootGainSubView>();
            lootGainView.PlayLootGain(context.game, context.view, finalReward, null, new LootGainSubView.LootGainOverlayOptions(), false, new LootGainSubView.FlyupOptions(),
                onDone: () => { isLootGainDone = true; });
            while (!isLootGainDone)
                yield return null;

            // The overlay closes and the guest leaves before the fly-up animation.
            gameOverlay.Close();
            HandleSummerLeaves(context, unit);

            // OK, flyup baby
            if (lootGainView.IsSupportFlyUpLootGain(finalReward))
            {
                isLootGainDone = false;
                lootGainView.PlayFlyUpLootGain(context.view, finalReward, null, new LootGainSubView.FlyupOptions(),
                () => isLootGainDone = true);
                while (!isLootGainDone)
                    yield return null;
            }

            // The loot is granted only after every animation has finished.
            context.game.GrantLoot(finalReward);
        }

        private DialogSequence GetIntroDialogSequence()
        {
            // Five messages alternate speakers, with the guest and promoter on the right and the
            // musician on the left.
            return DialogSequence.Create(
                // 1:
                DialogMessage.Create(nameof(PromoterStaffUnitData), UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_Summer.A_PromoterSummer),
                // 2:
                DialogMessage.Create(nameof(MusicianStaffUnitData), UnitSpeechBubble.Position.Left,
                    ScriptLocalization.SpecialGuestDialog_Summer.B_MusicianSummer,
                    ScriptLocalization.SpecialGuestDialog_Summer.C_MusicianMelting),
                // 3:
                DialogMessage.Create(nameof(SummerSpecialUnitData), UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_Summer.D_SummerNo,
                    ScriptLocalization.SpecialGuestDialog_Summer.E_SummerIMelt,
                    ScriptLocalization.SpecialGuestDialog_Summer.F_SummerHaveIceCream),
                // 4:
                DialogMessage.Create(nameof(MusicianStaffUnitData), UnitSpeechBubble.Position.Left,
                    ScriptLocalization.SpecialGuestDialog_Summer.G_MusicianSparkle,
                    ScriptLocalization.SpecialGuestDialog_Summer.H_MusicianDelicious,
                    ScriptLocalization.SpecialGuestDialog_Summer.I_MusicianMore),
                // 5:
                DialogMessage.Create(nameof(SummerSpecialUnitData), UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_Summer.H_SummerHome)
            );
        }

        protected override int GetCDSecByCharges(RandomUtil.Generator random,
            short numCharges)
        {
            // No longer based off numCharges. Takes 14,400 sec per charge.
            return 0;
        }
    }
}
