/*
 * Shows the mama bear reward state: clickable with an icon while in it. A click hides the icon and
 * opens a reward selection overlay. The overlay is built from a project prefab and given the
 * unit's instance id, the icon location and the state's choice. The open view is stored on the
 * control so that a second click does nothing while it is open. When it closes, the icon comes
 * back.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlMamaBearRewardHandler : UnitViewCtrlClickableHandler
    {
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            UnitViewCtrlMamaBearReward mamaBearCtrl = ctrl as UnitViewCtrlMamaBearReward;

            if (mamaBearCtrl == null)
                yield break;

            // The exit step comes before the entry step, so a reward-to-reward change ends
            // clickable with a new icon.
            if (oldState is UnitStateMamaBearReward)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, mamaBearCtrl);
            }

            if (newState is UnitStateMamaBearReward)
            {
                unitView.SetIsCanClick(true);
                InstantiateIcon(game, gameView, mamaBearCtrl);
            }

            yield break;
        }

        public override void OnUnitClicked(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnUnitClicked(game, gameView, unitView, ctrl);
            UnitViewCtrlMamaBearReward mamaBearCtrl = ctrl as UnitViewCtrlMamaBearReward;

            // While a select view is open, further clicks return early, so only one overlay exists
            // per control.
            if (mamaBearCtrl.SelectView != null)
            {
                // already has reward select view
                return;
            }

            // remove current icon
            RemoveIcon(game, gameView, mamaBearCtrl);

            // open reward select view as an overlay
            UnitStateMamaBearReward mamaBearReward = ctrl.Unit.unitState as UnitStateMamaBearReward;
            // The select view prefab is loaded from the project by folder path and prefab name.
            SkyAssetPrefab selectViewPrefab = new SkyAssetPrefab(AssetLoadType.Project, "coregame/ui/mamabear/prefabs", "MamaBearRewardSelectView");

            // The overlay comes from the meta manager's view, not from the game view passed in.
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

            MamaBearRewardSelectView selectView = overlaySubView.Create<MamaBearRewardSelectView>(selectViewPrefab);
            // The view is stored before it is opened, so the guard above already holds while it is
            // on screen.
            mamaBearCtrl.SelectView = selectView;
            // The unit's state is taken to be a mama bear reward state here, since its choice is
            // read without a null check.
            selectView.Initialize(game as CoreGame, gameView as CoreGameView, mamaBearCtrl.Unit.instanceId, mamaBearCtrl.locIcon, mamaBearReward.choice);
            overlaySubView.Open(selectView);

            // The close listener clears the stored view and restores the icon, letting the next
            // click open a new overlay.
            selectView.onClose.AddListener((overlay) => OnSelectViewClose(game, gameView, mamaBearCtrl));
        }

        private void OnSelectViewClose(BaseGame game, BaseGameView gameView, UnitViewCtrlMamaBearReward mamaBearCtrl)
        {
            // Clearing SelectView first lets later clicks pass the guard in OnUnitClicked again.
            mamaBearCtrl.SelectView = null;
            InstantiateIcon(game, gameView, mamaBearCtrl);
        }
    }

}
