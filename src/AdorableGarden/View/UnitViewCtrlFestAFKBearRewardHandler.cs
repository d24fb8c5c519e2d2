/*
 * Shows and wires a reward button icon for a festival bear unit while it is in the reward state,
 * and raises a reward claim request on click. A change between two reward states keeps the
 * existing icon and re-initializes its button. Leaving the state disables clicks and removes the
 * icon; entering it enables clicks, creates the icon and initializes its button with the unit's
 * instance id.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlFestAFKBearRewardHandler : UnitViewCtrlClickableHandler
    {
        public override IEnumerator OnUnitStateChanged(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            var mamaBearCtrl = ctrl as UnitViewCtrlFestAFKBearReward;
            if (mamaBearCtrl == null) yield break;

            // The same-state case is checked first, so it is not treated as leaving or entering
            // the state and the icon survives.
            if (oldState is UnitStateFestAFKBearReward
                && newState is UnitStateFestAFKBearReward)
            {
                InitializeIconButton(game, gameView, mamaBearCtrl, mamaBearCtrl.iconInstance);
            }
            else if (oldState is UnitStateFestAFKBearReward)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, mamaBearCtrl);
            }
            else if (newState is UnitStateFestAFKBearReward)
            {
                unitView.SetIsCanClick(true);
                var icon = InstantiateIcon(game, gameView, mamaBearCtrl, (SkyAssetPrefab)null);
                InitializeIconButton(game, gameView, mamaBearCtrl, icon);
            }
        }

        public override void OnUnitClicked(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnUnitClicked(game, gameView, unitView, ctrl);

            // The claim request carries no unit data and is raised for every click, whatever the
            // state.
            gameView.ViewEventFestivalAFKRewardClaimRequested?.Invoke(
                EventDataPool.instance.GetViewEventFestivalAFKRewardClaimRequestedData());
        }

        private void InitializeIconButton(
            AdorableGarden.Model.BaseGame game, 
            BaseGameView gameView,
            UnitViewCtrlFestAFKBearReward mamaBearCtrl, 
            GameObject icon)
        {
            var btn = icon.GetComponent<UIFestivalMamaBearAFKRewardButton>();
            btn.Initialize(game, gameView, mamaBearCtrl.Unit.instanceId);
        }

    }

}
