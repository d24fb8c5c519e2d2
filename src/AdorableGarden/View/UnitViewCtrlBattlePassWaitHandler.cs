/*
 * Drives the icon, clickability and effect of a unit waiting on a battle pass guest, across two
 * model states: a cooldown wait and a ready-for-click wait. When the old state is one of these,
 * its icon, effect and clickability are torn down first, then rebuilt if the new state is one of
 * them, so a move from cooldown to ready recreates the icon with the ready panel. During cooldown
 * the periodic update rewrites the countdown, and in the ready state a click raises the guest
 * invite view event.
 */
using System;
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlBattlePassWaitHandler : UnitViewCtrlClickableHandler
    {
        public override IEnumerator OnUnitStateChanged(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            var waitCtrl = ctrl as UnitViewCtrlBattlePassWait;
            if (waitCtrl == null) yield break;

            // Tearing down before building means a cooldown-to-ready change passes through both
            // blocks and ends with one fresh icon rather than a stale one.
            if (oldState is UnitStateBattlePassCDWait ||
                oldState is UnitStateBattlePassWaitForClick)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, waitCtrl);
                RemoveVfx(waitCtrl);
            }

            if (newState is UnitStateBattlePassCDWait ||
                newState is UnitStateBattlePassWaitForClick)
            {
                unitView.SetIsCanClick(true);
                InstantiateIcon(game, gameView, waitCtrl, (SkyAssetPrefab)null);
                
                InitializeIcon(waitCtrl);
                // The effect is shown only in the ready state; cooldown drops any effect left
                // over.
                if (newState is UnitStateBattlePassWaitForClick)
                    InstantiateVfx(gameView, waitCtrl);
                else
                    RemoveVfx(waitCtrl);
            }
        }
        
        public override void OnUpdateFourFPS(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitView unitView, UnitViewCtrl ctrl, float deltaTime)
        {
            base.OnUpdateFourFPS(game, gameView, unitView, ctrl, deltaTime);
            if (unitView.Unit?.unitState is UnitStateBattlePassCDWait)
            {
                UpdateTimer(ctrl);
            }
        }

        public override void OnUnitClicked(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnUnitClicked(game, gameView, unitView, ctrl);
            // Clicks during cooldown do nothing here beyond the base handling.
            if (unitView.Unit?.unitState is UnitStateBattlePassWaitForClick)
            {
                var gardenView = gameView as GardenGameView;
                var eventData = EventsData.EventDataPool.instance.GetViewEventBattlePassGuestInviteData();
                gardenView.ViewEventBattlePassGuestInvite?.Invoke(eventData);
            }
        }

        private void InitializeIcon(UnitViewCtrlBattlePassWait ctrl)
        {
            if (ctrl.iconInstance == null) return;
            var battlePassUnitHud = ctrl.iconInstance.GetComponent<BattlePassUnitHud>();
            var stage = ctrl.UnitView.Unit?.unitState;
            // The panels follow the unit's current model state, not the state passed to
            // OnUnitStateChanged. The cooldown branch also fills the timer text at once instead of
            // waiting for the next update.
            if (stage is UnitStateBattlePassCDWait)
            {
                battlePassUnitHud.timerPanel.SetActive(true);
                battlePassUnitHud.readyPanel.SetActive(false);
                UpdateTimer(ctrl);
            }
            else if (stage is UnitStateBattlePassWaitForClick)
            {
                battlePassUnitHud.timerPanel.SetActive(false);
                battlePassUnitHud.readyPanel.SetActive(true);
            }
        }

        private void RemoveVfx(UnitViewCtrlBattlePassWait ctrl)
        {
            if (ctrl.VfxInstance != null)
            {
                var animator = ctrl.VfxInstance.GetComponent<Animator>();
                // The effect is not destroyed here: its animator gets the Hide trigger and the
                // reference is dropped, so a later InstantiateVfx makes a new instance.
                animator.SetTrigger("Hide");
                ctrl.VfxInstance = null;
            }
        }
        
        private GameObject InstantiateVfx(BaseGameView gameView, UnitViewCtrlBattlePassWait ctrl)
        {
            if (ctrl.VfxInstance != null) return ctrl.VfxInstance;
            ctrl.VfxInstance = ctrl.vfxPrefab?.Instantiate();
            if (ctrl.VfxInstance != null)
            {
                // The effect is parented to the unit view and kept over locVfx by FollowObject,
                // rather than being parented to locVfx.
                ctrl.VfxInstance.transform.SetParent(ctrl.UnitView.transform);
                ctrl.VfxInstance.GetComponent<FollowObject>().SetTarget(ctrl.locVfx);
                return ctrl.VfxInstance;
            }
            return null;
        }
        
        private void UpdateTimer(UnitViewCtrl ctrl)
        {
            var waitCtrl = ctrl as UnitViewCtrlIcon;
            if (waitCtrl.iconInstance != null)
            {
                var cdWait = ctrl.UnitView.Unit?.unitState as UnitStateBattlePassCDWait;
                // Remaining seconds are waitUntil (Unix seconds) minus server time, clamped at
                // zero. For example, waitUntil 10000 at server time 9880 gives 120, shown as two
                // minutes in hours-minutes-seconds form.
                var waitUntilTimespanNow = cdWait.waitUntil - ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
                if (waitUntilTimespanNow < 0) waitUntilTimespanNow = 0;
                var waitUntil = TimeSpan.FromSeconds(waitUntilTimespanNow);

                var hud = waitCtrl.iconInstance.GetComponent<BattlePassUnitHud>();
                hud.timerText.SetText(TimeUtil.GetTimeSpanString(waitUntil, TimeUtil.TimeSpanFormat.HoursMinutesSeconds));
            }
        }
    }
}
