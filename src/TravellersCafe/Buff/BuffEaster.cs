/*
 * Runs an Easter special-guest visit. While the guest's special AI action is unfinished, each buff
 * update moves the unit from waiting for a tap, through an optional intro dialog and a
 * confirmation dialog, into a timed mini-game overlay. Declining ends the visit through
 * HandleEasterLeaves, and so does finishing the game. When the overlay reports the tokens gained,
 * a coroutine offers an ad to double them, plays the loot animations and grants the chest last.
 * The tutorial and pause locks taken on the tap are released under the same key when the guest
 * leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent;
using Miraren.TravellersCafe.View.LiveEvent.Easter;
using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public partial class BuffEaster : BuffLimitedVisit
    {
        public const int MAX_CHARGES = 3;
        /// <summary>
        /// Length of each mini-game in seconds, copied into every new UnitStateEasterGame in
        /// HandleSetStateEasterGame.
        /// </summary>
        private int totalGameSec = 60;

        /// <summary>
        /// 60 * 240 evaluates to 14400; it and MAX_CHARGES both go to the BuffLimitedVisit
        /// constructor.
        /// </summary>
        public BuffEaster() : base(60 * 240, MAX_CHARGES)
        {
        }

        private enum SpawnEventCategory
        {
            Plane,
            Special,
            Bomb
        }

        /// <summary>
        /// The unit state marks which step the visit is on. Each branch changes the state before
        /// returning or opening UI, which stops a later update from repeating the same step.
        /// </summary>
        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            var unit = context.game.GetUnitByInstanceId(unitInstanceId);
            var aiUnit = context.ai.GetAIUnit(unit.instanceId);
            // With no special-unit action there is no visit to drive, and a finished action means
            // the visit is over, so both cases leave the unit alone.
            var idx = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (idx < 0)
            {
                return;
            }

            var action = aiUnit.GetAIActionByIndex(idx) as AIActionSpecialUnit;
            if (action.status == AIActionStatus.Finished)
            {
                return;
            }

            // A fresh guest has no state, so it first waits for the player to tap it.
            if (unit.unitState == null)
            {
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
                return;
            }

            if (unit.unitState is UnitStateSpecialWaitForClick waitForClickState && waitForClickState.isClicked)
            {
                // Both locks use the key "BuffEaster.Game". HandleEasterLeaves passes the same key
                // to the matching Dec calls, which releases them.
                context.ai.tutorialAI.IncTutorialLock($"{nameof(BuffEaster)}.{nameof(Game)}");
                context.ai.IncPauseLock($"{nameof(BuffEaster)}.{nameof(Game)}");
                // The intro plays only while the Easter guest is still locked. Swapping to
                // UnitStateDialog first removes the clicked wait state, so the next update does
                // not take the locks again while the coroutine runs.
                if (context.game.IsGuestUnlocked("EasterSpecialUnitData") == false)
                {
                    unit.SetUnitState(new UnitStateDialog());
                    (context.view as MonoBehaviour).StartCoroutine(IntroDialog(context, GetIntroDialogSequence(),
                        () => { HandleSetStateConfirmationDialog(context, unit); }));
                    return;
                }


                HandleSetStateConfirmationDialog(context, unit);
            }
        }

        /// <summary>
        /// Setting the setup state before opening the dialog keeps OnBuffUpdate from acting again
        /// while the player decides. Accepting starts the game and rejecting ends the visit.
        /// </summary>
        private void HandleSetStateConfirmationDialog(GameLogicContext context, Unit unit)
        {
            unit.SetUnitState(new UnitStateSpecialUnitSetup());
            OpenConfirmDialog(() => { HandleSetStateEasterGame(context, unit); },
                () => { HandleEasterLeaves(context, unit); });
        }

        private void HandleSetStateEasterGame(GameLogicContext context, Unit unit)
        {
            var totalVisit = GetTimesVisitedToday(context.game);
            // Plane count by visits today, capped at the last entry: 0 visits gives 12 planes, 2
            // gives 10, 3 gives 8, and 5 or more gives 6.
            int[] totalSpawns = {12, 10, 10, 8, 6, 6};
            var key = Mathf.Max(0, totalVisit);
            key = Mathf.Min(totalVisit, totalSpawns.Length - 1);

            var unitState = new UnitStateEasterGame();
            unitState.totalGameSec = totalGameSec;
            unitState.planeSpawnData = BuffPlanes.GeneratePlaneSpawns(context.game.Random, totalSpawns[key]);
            var game = unitState;
            unit.SetUnitState(unitState);
            OpenGameOverlay(context, unit);
        }

        /// <summary>
        /// Ends the visit by clearing the state. When the special action is found, it is marked
        /// used and finished so OnBuffUpdate stops driving it, the visit is recorded and the locks
        /// taken on the tap are released.
        /// </summary>
        private void HandleEasterLeaves(GameLogicContext context, Unit unitOwner)
        {
            unitOwner.SetUnitState(null);

            var aiUnit = context.ai.GetAIUnit(unitOwner.instanceId);

            var idx = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (idx < 0)
            {
                return;
            }

            var action = aiUnit.GetAIActionByIndex(idx) as AIActionSpecialUnit;
            action.isUsed = true;
            action.status = AIActionStatus.Finished;

            OnUnitVisitDone(context.game);

            context.ai.tutorialAI.DecTutorialLock($"{nameof(BuffEaster)}.{nameof(Game)}");

            context.ai.DecPauseLock($"{nameof(BuffEaster)}.{nameof(Game)}");
        }

        /// <summary>
        /// Builds the dialog from a local prefab and hands both callbacks to SpecialGuestViewUtil
        /// before opening it.
        /// </summary>
        private SpecialGuestConfirmDialog OpenConfirmDialog(Action acceptedCallback, Action rejectedCallback)
        {
            var page = new SkyAssetPrefab(AssetLoadType.Local, "liveevent/staticstore/easter/prefabs",
                "EasterGameConfirmDialog");

            var confirmDialog =
                SpecialGuestViewUtil.InstantiateConfirmDialog(page, acceptedCallback, rejectedCallback);

            confirmDialog.Open();
            return confirmDialog;
        }

        /// <summary>
        /// The overlay reads unit.unitState through an as-cast, so the state must already be a
        /// UnitStateEasterGame or the overlay receives null.
        /// </summary>
        public void OpenGameOverlay(GameLogicContext context, Unit unit)
        {
            var page = new SkyAssetPrefab(AssetLoadType.Local, "liveevent/staticstore/easter/prefabs",
                "EasterGameOverlay");
            var overlay =
                MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<EasterGameOverlay>(page);
            overlay.Initialize(context.game, context.view, unit.unitState as UnitStateEasterGame);
            overlay.Open();
            overlay.onGameDone -= HandleGameDone;
            overlay.onGameDone += HandleGameDone;

            void HandleGameDone(int tokenGained)
            {
                OnGameDone(context, overlay, unit, tokenGained);
            }
        }

        private void OnGameDone(GameLogicContext context, EasterGameOverlay overlay, Unit unit, int tokenGained)
        {
            (context.view as MonoBehaviour).StartCoroutine(HandleRewardGain(context, overlay, unit, tokenGained));
        }

        /// <summary>
        /// Subclasses can override this to give a different chest for the same token count.
        /// </summary>
        protected virtual LootData.Chest ChestEventToken(int tokenGained)
        {
            return LootData.Chest.ChestEventTokenEaster(tokenGained);
        }

        /// <summary>
        /// Runs as a coroutine on the view. It waits a frame at a time for each dialog or animation
        /// to report done, so the steps run strictly in order.
        /// </summary>
        private IEnumerator HandleRewardGain(GameLogicContext context, EasterGameOverlay overlay, Unit unit,
            int tokenGained)
        {
            var finalReward = ChestEventToken(tokenGained);

            var isDialogDone = false;
            var isWatchAdSuccess = false;
            // The first callback is the watch-ad choice and the second is the decline. Both set
            // isDialogDone, but the ad path sets it only once the ad result arrives.
            EasterGameOverlayController.OpenCollectRewardsDialog(context.game, context.view, finalReward,
                () =>
                {
                    context.ai.WatchAd("SpecialGuest_Easter", SkyAdsCategory.SpecialGuest, result =>
                    {
                        isWatchAdSuccess = result;
                        isDialogDone = true;
                    });
                }, () => { isDialogDone = true; });

            while (isDialogDone == false)
            {
                yield return null;
            }

            if (isWatchAdSuccess)
            {
                // A watched ad doubles the chest in place, so 5 tokens become 10. The animations
                // and the grant below all use this doubled chest.
                finalReward.dropCount *= 2;
            }

            //------------------------------------------------------------------
            var isLootGainDone = false;
            var lootGainView = context.view.GetSubView<LootGainSubView>();
            lootGainView.PlayLootGain(context.game, context.view, finalReward, null, default(LootGainSubView.LootGainOverlayOptions),
                false, default, () => isLootGainDone = true);
            while (isLootGainDone == false)
            {
                yield return null;
            }

            //------------------------------------------------------------------
            overlay.Close();

            HandleEasterLeaves(context, unit);

            // The fly-up plays only for chests the loot view supports, and it reuses the done flag
            // after resetting it.
            if (lootGainView.IsSupportFlyUpLootGain(finalReward))
            {
                isLootGainDone = false;
                lootGainView.PlayFlyUpLootGain(context.view, finalReward, null,
                    default(LootGainSubView.FlyupOptions),
                    () => isLootGainDone = true);
                while (isLootGainDone == false)
                {
                    yield return null;
                }
            }

            //------------------------------------------------------------------
            context.game.GrantLoot(finalReward);
        }

        private DialogSequence GetIntroDialogSequence()
        {
            return DialogSequence.Create(
                DialogMessage.Create("Rabbit02GuestUnitData", UnitSpeechBubble.Position.Above,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.A_KellyCries),
                DialogMessage.Create("EasterSpecialUnitData", UnitSpeechBubble.Position.Below,
                    (I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.B_MarryWhatsWrong),
                    (I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.C_MarryNoEggs),
                    (I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.D_MarryHoldsOut),
                    (I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.E_MarryPick)),
                DialogMessage.Create("Rabbit02GuestUnitData", UnitSpeechBubble.Position.Above,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.F_KellyCriesMore),
                DialogMessage.Create("EasterSpecialUnitData", UnitSpeechBubble.Position.Below,
                    (I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.G_MarryHops),
                    (I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.H_MarryWhatsWrong)),
                DialogMessage.Create("Rabbit02GuestUnitData", UnitSpeechBubble.Position.Above,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.I_KellyPat,
                    (I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.J_KellySitches),
                    (I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.K_KellyHurt)),
                DialogMessage.Create("EasterSpecialUnitData", UnitSpeechBubble.Position.Below,
                    (I2.Loc.ScriptLocalization.SpecialGuestDialog_Easter.L_MarryNotHurt))
            );
        }

        /// <summary>
        /// Reports a cooldown of zero seconds for every charge count.
        /// </summary>
        protected override int GetCDSecByCharges(RandomUtil.Generator random, short numCharges)
        {
            return 0;
        }
    }
}
