/*
 * Drives two indicators on a sanctuary maker slot. The first is a claim icon that lists the
 * distinct items whose craft slots are in state 2; it is rebuilt on each slot state change. The
 * second is an alert that shows while no claim icon exists and at least one unlocked recipe of the
 * slot's product line can be paid for. The alert is checked about once a second by counting
 * ten-per-second ticks on the component. The component remembers whether the alert is shown, so
 * the anchor is touched only when that answer changes.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompSanctuaryMakerCanClaimController : DecorViewCompUIIconController
    {
        public override void OnUpdate10FPS(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            base.OnUpdate10FPS(game, gameView, decorView, comp);

            var c = comp as DecorViewCompSanctuaryMakerCanClaim;

            // Runs the check on the first tick and then every tenth (counts 0, 10, 20...), so
            // about once a second at ten ticks per second; the counter lives on each component.
            if (c.updateFrameCount % 10 == 0) OnUpdate1FPS(game, gameView, decorView, comp);

            c.updateFrameCount++;
        }

        void OnUpdate1FPS(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            UpdateAlert(game, gameView, decorView, comp);
        }

        public override System.Collections.IEnumerator OnDecorSlotStateChanged(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, DecorSlotState oldState, DecorSlotState newState)
        {
            var c = comp as DecorViewCompSanctuaryMakerCanClaim;
            if (c == null) yield break;

            // The icon is removed here if the old state had nothing claimable; otherwise it is
            // kept and refilled below, or removed there if the new state has nothing claimable.
            if (oldState is DecorSlotStateCraft)
            {
                var craftState = oldState as DecorSlotStateCraft;
                bool hasCanClaim = false;
                foreach (var craftSlot in craftState.craftSlots)
                {
                    if (craftSlot.craftState == 2)
                    {
                        hasCanClaim = true;
                        break;
                    }
                }
                if (hasCanClaim == false)
                {
                    RemoveIcon(game, gameView, c);
                }
            }

            if (newState is DecorSlotStateCraft)
            {
                var craftState = newState as DecorSlotStateCraft;
                var itemIdList = ListPool<string>.Get();
                foreach (var craftSlot in craftState.craftSlots)
                {
                    // Collects each item id once; e.g. slots (2, A), (2, A), (2, B), (1, C) give
                    // [A, B], so the icon lists two entries.
                    if (craftSlot.craftState == 2 && !itemIdList.Contains(craftSlot.craftItemId)) itemIdList.Add(craftSlot.craftItemId);
                }

                if (itemIdList.Count > 0)
                {
                    var view = InstantiateIcon(game, gameView, c).GetComponent<SanctuaryMakerCanClaimView>();

                    // Clears earlier entries so the list holds only the items collected above.
                    view.itemInfoPool.ReleaseAll();

                    foreach (var itemId in itemIdList)
                    {
                        view.itemInfoPool.Get<BarnItemInfo>()?.Initialize(game, gameView, itemId);
                    }
                }
                else
                {
                    RemoveIcon(game, gameView, c);
                }

                ListPool<string>.Release(itemIdList);
            }

            yield break;
        }

        void UpdateAlert(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            var c = comp as DecorViewCompSanctuaryMakerCanClaim;

            // While a claim icon is shown the alert is not recalculated and keeps its last
            // displayed state.
            if (c?.iconInstance != null) return;

            var isNeedAlert = false;
            // The slot id set as maker 1 in the game settings checks candy recipes; every other
            // maker slot checks chocolate recipes.
            if (decorView.DecorSlotId == CoreGameSettings.GetSettings().sanctuaryMaker1DecorSlotId)
            {
                // candy
                foreach (var item in ItemData.GetCandyItems())
                {
                    // The scan stops at the first locked item, so items listed after it are never
                    // checked, even if they are unlocked.
                    if (!BarnItemMenuScrollerController.IsBarnItemUnlocked(game, item.templateId)) break;

                    var canCraft = true;
                    foreach (var cost in item.cost)
                    {
                        if (!game.IsHaveEnough(cost))
                        {
                            canCraft = false;
                            break;
                        }
                    }

                    // One recipe whose costs are all covered is enough to raise the alert.
                    if (canCraft)
                    {
                        isNeedAlert = true;
                        break;
                    }
                }
            }
            else
            {
                // choc
                foreach (var item in ItemData.GetChocItems())
                {
                    if (!BarnItemMenuScrollerController.IsBarnItemUnlocked(game, item.templateId)) break;

                    var canCraft = true;
                    foreach (var cost in item.cost)
                    {
                        if (!game.IsHaveEnough(cost))
                        {
                            canCraft = false;
                            break;
                        }
                    }

                    if (canCraft)
                    {
                        isNeedAlert = true;
                        break;
                    }
                }
            }

            // Comparing with the remembered flag keeps AddChild and RemoveChild paired, one call
            // per change.
            if (c.isAlertDisplayed != isNeedAlert)
            {
                if (isNeedAlert) c.anchorAlert.AddChild();
                else c.anchorAlert.RemoveChild();
                c.isAlertDisplayed = isNeedAlert;
            }
        }
    }
}
