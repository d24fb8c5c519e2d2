/*
 * Shows the egg-cost icon of a hatchery decor slot while it is in the egg state with requirements,
 * and removes it otherwise. A state change builds the icon, using the flipped prefab when the
 * slot's first normal placement faces right, then fills it through UpdateEggCosts. Barn item
 * updates call the same method, so the cost entries and the affordability marker follow the
 * player's stock. OnInitialize mirrors the icon anchor for right-facing placements.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompSanctuaryHatcheryEggCostController : DecorViewCompUIIconController
    {
        public override void OnInitialize(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            base.OnInitialize(game, gameView, decorView, comp);

            // A component of another type keeps the base setup but skips the flip.
            var c = comp as DecorViewCompSanctuaryHatcheryEggCost;
            if (c == null) return;

            // check placement
            var decorSlotData = DecorSlotData.GetDecorSlotByTemplateId(decorView.DecorSlotId);
            var placementIdList = ListPool<string>.Get();
            decorSlotData.GetPlacementIdsByType(PlacementType.Normal, placementIdList);
            // Only the first normal placement is read, so the slot's data needs at least one; the
            // list goes back to the pool right after.
            var placement = decorView.ParentRoomView.GetPlacementPoint(placementIdList[0]);
            ListPool<string>.Release(placementIdList);

            // flip icon by isFaceRight
            if (placement.isFaceRight)
            {
                var p = c.locIcon.localPosition;
                // Negates only x, mirroring the anchor about its parent's origin; e.g. (0.5, 1, 0)
                // becomes (-0.5, 1, 0).
                c.locIcon.localPosition = new Vector3(-p.x, p.y, p.z);
            }
        }

        public override System.Collections.IEnumerator OnDecorSlotStateChanged(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, DecorSlotState oldState, DecorSlotState newState)
        {
            var c = comp as DecorViewCompSanctuaryHatcheryEggCost;
            if (c == null) yield break;

            if (newState is DecorSlotStateEgg)
            {
                var state = newState as DecorSlotStateEgg;
                // A null or empty requirement list means nothing to pay, so no icon is shown.
                if (state.req == null || state.req.Length == 0)
                {
                    RemoveIcon(game, gameView, c);
                    yield break;
                }

                // check placement
                var decorSlotData = DecorSlotData.GetDecorSlotByTemplateId(decorView.DecorSlotId);
                var placementIdList = ListPool<string>.Get();
                decorSlotData.GetPlacementIdsByType(PlacementType.Normal, placementIdList);
                var placement = decorView.ParentRoomView.GetPlacementPoint(placementIdList[0]);
                ListPool<string>.Release(placementIdList);

                // instantiate icon
                var prefab = placement.isFaceRight ? c.flippedIconPrefab : c.iconPrefab;
                InstantiateIcon(game, gameView, c, prefab);

                // Fills the entries at once instead of waiting for the next barn item event.
                UpdateEggCosts(game, gameView, decorView, comp);
            }
            else
            {
                RemoveIcon(game, gameView, c);
            }

            yield break;
        }

        public static void OnModelEventBarnItemUpdated(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, ModelEventBarnItemUpdatedData eventData)
        {
            UpdateEggCosts(game, gameView, decorView, comp);
        }

        /// <summary>
        /// Rebuilds the cost entries from the slot's current model state, so it can run at any
        /// time; it does nothing when the slot is not in the egg state or no icon exists.
        /// </summary>
        static void UpdateEggCosts(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            // get state
            var ds = game.GetDecorSlot(decorView.DecorSlotId);
            var state = ds?.decorSlotState as DecorSlotStateEgg;
            if (state == null) return;

            var c = comp as DecorViewCompSanctuaryHatcheryEggCost;
            if (c == null || c.iconInstance == null) return;

            // get ui pool
            var pool = c.iconInstance.GetComponent<UI.UIObjectPool>();
            // Releasing first keeps the entry count equal to the requirement count on every
            // refresh.
            pool.ReleaseAll();

            var canIncubate = true;
            foreach (var costChest in state.req)
            {
                pool.Get<CraftItemCost>().Initialize(game, gameView, costChest.dropType, costChest.dropCount.RoundToInt());
                // canIncubate ends false if any requirement is short; e.g. with two requirements
                // where only the second is unaffordable, both entries are still drawn and the flag
                // turns false on the second.
                if (canIncubate && game.IsHaveEnough(costChest) == false) canIncubate = false;
            }

            c.iconInstance.GetComponent<UI.MetaUI.UIAnchor>().AddOrRemoveChild(canIncubate);
        }
    }
}
