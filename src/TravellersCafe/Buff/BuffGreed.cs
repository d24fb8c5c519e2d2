/*
 * Runs a special guest that, after an optional intro and a confirm dialog, asks the player to
 * watch an ad; a successful ad starts a 90-second dance. During the dance, OnBuffUpdate counts the
 * timer down and ends the action. Meanwhile OnBuffPay adds a half-size bonus to payments at cafe
 * table pickups and pays it at the special-unit pickup nearest the guest. A timestamp map in the
 * dance state allows at most one bonus per pickup point within any three seconds.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffGreed : BuffSpecialUnit
    {
        /// <summary>
        /// Dance length in seconds. It sets the dance timer and is also the number shown in the
        /// confirm dialog text.
        /// </summary>
        private int numSec = 90;

        public BuffGreed()
        {
        }
        
        /// <summary>
        /// No unfinished special action means there is nothing to do, and a null state becomes a
        /// wait for a tap.
        /// </summary>
        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            var unit = context.game.GetUnitByInstanceId(unitInstanceId);
            var aiUnit = context.ai.GetAIUnit(unit.instanceId);
            var idx = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (idx < 0)
            {
                return;
            }

            var aiAction = aiUnit.GetAIActionByIndex(idx) as AIActionSpecialUnit;
            if (aiAction.status == AIActionStatus.Finished)
            {
                return;
            }

            if (unit.unitState == null)
            {
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
                return;
            }

            if (unit.unitState is UnitStateGreedDance unitStateGreedDance)
            {
                // Counts down by the frame time and finishes only once the timer goes below zero.
                // For example, 0.01 left minus a 0.016 frame gives -0.006, which is clamped to 0
                // before the state is cleared.
                unitStateGreedDance.cdSecLeft -= deltaTime;
                if (unitStateGreedDance.cdSecLeft < 0)
                {
                    unitStateGreedDance.cdSecLeft = 0;
                    aiAction.isUsed = true;
                    aiAction.status = AIActionStatus.Finished;
                    unit.SetUnitState(null);
                    return;
                }
            }
            else if (unit.unitState is UnitStateSpecialWaitForClick waitForClickState && waitForClickState.isClicked)
            {
                // The intro plays only while the guest is still locked. UnitStateDialog replaces
                // the clicked wait state, so later updates do not open the dialog again.
                if (context.game.IsGuestUnlocked("GreedSpecialUnitData") == false)
                {
                    unit.SetUnitState(new UnitStateDialog());
                    (context.view as MonoBehaviour).StartCoroutine(IntroDialog(context, GetIntroDialogSequence(),
                        () => { OpenGreedConfirmationDialog(context, unit, aiAction); }));
                    return;
                }
                OpenGreedConfirmationDialog(context, unit, aiAction);
            }
        }

        /// <summary>
        /// With the state cleared, the next update gives the unit a new wait-for-click state. The
        /// dance state is set only when the ad succeeds.
        /// </summary>
        private void OpenGreedConfirmationDialog(GameLogicContext context, Unit unit, AIActionSpecialUnit aiAction)
        {
            unit.SetUnitState(null);
            // A failed ad changes nothing and leaves the action unfinished. On success the use is
            // recorded and the dance starts with cdSecLeft and originalCD both at numSec and an
            // empty tip-time map.
            void WatchAdDoneCallback(bool result)
            {
                if (result)
                {
                    context.game.UsedSpecialUnit(unit);
                    unit.SetUnitState(new UnitStateGreedDance
                        { cdSecLeft = numSec, originalCD = numSec, lastTipAt = new Dictionary<string, float>() });
                }
            }
            
            var dialog = InstantiateConfirmDialog(context);
            dialog.AcceptedCallback = () =>
            {
                context.ai.WatchAd("SpecialGuest_Cafe_Greed", SkyAdsCategory.SpecialGuest, WatchAdDoneCallback);
            };
            
            // Declining ends the visit by marking the action used and finished.
            dialog.RejectedCallback = () =>
            {
                unit.SetUnitState(null);
                aiAction.isUsed = true;
                aiAction.status = AIActionStatus.Finished;
            };
            
            dialog.Open();
        }

        /// <summary>
        /// Each check below returns early. So a bonus is paid only while the guest is dancing with
        /// time left, only for table pickups, and not twice for the same point within three
        /// seconds.
        /// </summary>
        public override void OnBuffPay(GameLogicContext context, long ownerInstanceId, Unit payer, string placementPointId,
            List<Item> items)
        {
            var owner = context.game.GetUnitByInstanceId(ownerInstanceId);
            if (owner.unitState == null || (owner.unitState is UnitStateGreedDance) == false)
            {
                return;
            }

            // This method sends its own bonus to a CafeSpecialUnitPickup point, so payments there
            // are never tipped again.
            if (placementPointId?.StartsWith("CafeSpecialUnitPickup") == true)
            {
                return;
            }

            // A null placementPointId fails this check, so it never reaches lastTipAt.ContainsKey,
            // which throws on a null key.
            if (placementPointId?.StartsWith("CafeTablePickup") != true)
            {
                return;
            }

            var unitStateGreedY2023 = owner.unitState as UnitStateGreedDance;
            if (unitStateGreedY2023.cdSecLeft <= 0)
            {
                return;
            }

            // Per-point throttle on Time.time. With the last tip at 10.0 s, a payment at 12.5 s is
            // skipped because 2.5 ≤ 3, and one at 13.1 s is tipped.
            if (unitStateGreedY2023.lastTipAt.ContainsKey(placementPointId) &&
                Time.time - unitStateGreedY2023.lastTipAt[placementPointId] <= 3)
            {
                return;
            }

            var closestPickup = GetClosestPickup(context, owner);

            var newReward = new List<LootData.Chest>();
            // Each item with a reward gives a copy of its chest at 50% of the drop count, rounded
            // by RoundToLong, so an item dropping 8 gives a bonus of 4. Items without a reward add
            // nothing.
            foreach (var item in items)
            {
                if (item.reward == null)
                {
                    continue;
                }

                var reward = new LootData.Chest(item.reward);
                reward.dropCount *= SkyNumUtil.Percent(50);
                reward.dropCount = reward.dropCount.RoundToLong();
                newReward.Add(reward);
            }

            // The same payer pays the bonus to the nearer special-unit pickup, and the items are
            // flagged as a bonus.
            AIUtil.Pay(context, payer, closestPickup, newReward.ToArray(), "SpecialUnitGreed", Item.ItemProperty.Bonus);

            // The time is stored after paying, so the three-second window starts at this tip.
            if (!unitStateGreedY2023.lastTipAt.ContainsKey(placementPointId))
            {
                unitStateGreedY2023.lastTipAt.Add(placementPointId, 0f);
            }

            unitStateGreedY2023.lastTipAt[placementPointId] = Time.time;
        }

        /// <summary>
        /// Picks the special-unit pickup nearer the guest by squared room-space distance; a tie
        /// goes to CafeSpecialUnitPickup1.
        /// </summary>
        private string GetClosestPickup(GameLogicContext context, Unit owner)
        {
            var pickup0 = context.view.GetPlacementPointById("CafeSpecialUnitPickup0");
            var pickup1 = context.view.GetPlacementPointById("CafeSpecialUnitPickup1");

            var pos = owner.GetPos(context.game);
            var distSqr0 = (pickup0.GetPositionInRoomSpace() - pos).sqrMagnitude;
            var distSqr1 = (pickup1.GetPositionInRoomSpace() - pos).sqrMagnitude;
            return distSqr0 < distSqr1 ? pickup0.placementId : pickup1.placementId;
        }

        #region UI

        private SpecialGuestGreedConfirmDialog InstantiateConfirmDialog(GameLogicContext context)
        {
            var confirmDialog = MonoBehaviourSingleton<UIOverlayController>.instance
                .CreateOverlay<SpecialGuestGreedConfirmDialog>(new SkyAssetPrefab(AssetLoadType.Local,
                    "units/specialguests/greed/prefabs", "SpecialGuestGreedConfirmDialog"));
            // The cost shows a watch-ad chest, and the description is filled with numSec so the
            // text matches the dance length.
            confirmDialog.uiCost.Initialize(context.game, context.view,
                LootData.Chest.ChestWatchAd(SkyAdsCategory.SpecialGuest));
            confirmDialog.flavorText.SetText(I2.Loc.ScriptLocalization.SpecialGuest_Greed.Flavor);
            confirmDialog.descText.SetText((string)new StringParamLoc(I2.Loc.ScriptLocalization.SpecialGuest_Greed.Desc,
                StringUtil.ToString(numSec)));

            return confirmDialog;
        }

        #endregion UI

        private DialogSequence GetIntroDialogSequence()
        {
            return DialogSequence.Create(
                DialogMessage.Create("GreedSpecialUnitData", UnitSpeechBubble.Position.Above,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_Greed.A_GreedDances),
                DialogMessage.Create("GreedSpecialUnitData", UnitSpeechBubble.Position.Below,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_Greed.B_GreedFlows),
                DialogMessage.Create("GreedSpecialUnitData", UnitSpeechBubble.Position.Above,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_Greed.C_GreedAcornFalls),
                DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Below,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_Greed.D_ChefBows,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_Greed.E_ChefBlessing),
                DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.Above,
                    I2.Loc.ScriptLocalization.SpecialGuestDialog_Greed.F_AccountantWind)
            );
        }
    }
}
