/*
 * Configures one box cell of the tower grid. It lazily creates a paired world-space view, shows
 * loot only once the box is revealed, and publishes a box-clicked event carrying its coordinate
 * through the mediator. InitializeLoot treats any state but Closed as revealed. Refresh re-runs
 * the loot setup when data is present, and otherwise the plain setup from the stored coordinate
 * and flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using BoxState = Miraren.AdorableGarden.Model.PetTowerGridItemData.States;

namespace Miraren.AdorableGarden.View
{
    public static class UITowerGridBoxViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UITowerGameView towerView, UITowerGridBoxView boxView, EventsData.EventMediator mediator, Vector2Int coord, bool isFancy, bool isRevealed)
        {
            // The world view is instantiated once per box and reused on later calls, so
            // re-initializing a pooled box does not spawn duplicates.
            if (boxView.MyWorldView == null)
            {
                boxView.MyWorldView = boxView.MyWorldViewPrefab.Instantiate<UITowerGridBoxWorldView>();
            }

            boxView.MyWorldView.Initialize(game, gameView, towerView, boxView, coord, isFancy, isRevealed);
            boxView.LootGroup.SetActive(isRevealed);

            // Clearing listeners first keeps a re-initialized box from publishing several click
            // events or an earlier coordinate.
            boxView.button.onClick.RemoveAllListeners();
            boxView.button.onClick.AddListener(() =>
            {
                mediator.Publish(EventDataPool.instance.GetViewEventBoxClickedData(coord));
            });
        }

        public static void InitializeLoot(BaseGame game, BaseGameView gameView, UITowerGameView towerView, UITowerGridBoxView boxView, PetTowerGridItemData data)
        {
            boxView.Initialize(game, gameView, towerView, boxView.Mediator, data.Coord, data.IsFancy, data.State != BoxState.Closed);

            boxView.LootInfo.InitializePetItem(game, gameView, data, false);
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, UITowerGameView towerView, UITowerGridBoxView boxView)
        {
            if (boxView.Data != null)
            {
                boxView.InitializeLoot(game, gameView, towerView, boxView.Data);
            }
            else
            {
                boxView.Initialize(game, gameView, towerView, boxView.Mediator, boxView.Coord, boxView.IsFancy, boxView.IsRevealed);
            }
        }

        public static void OnButtonClick(BaseGame game, BaseGameView gameView, UITowerGameView towerView, UITowerGridBoxView boxView)
        {
        }

        public static void SetVisible(BaseGame game, BaseGameView gameView, UITowerGameView towerView, UITowerGridBoxView boxView, bool isVisible)
        {
            boxView.IsVisible = isVisible;

            boxView.button.enabled = isVisible;

            // The inactive animation plays whether the box becomes visible or hidden, before
            // Refresh rebuilds its content.
            boxView?.MyWorldView.PlayAnimation(UITowerGridBoxWorldView.AnimationClips.INACTIVE);

            Refresh(game, gameView, towerView, boxView);
        }
    }
}
