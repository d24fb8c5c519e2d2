/*
 * Shows a countdown icon while a sanctuary maker slot has a craft slot in state 1, and sets the
 * decor's IsCrafting animator flag to match. On a state change the icon is made and its bar's
 * maximum is set to the item's craft time. Every ten-per-second tick then recomputes the remaining
 * time from the slot's end timestamp and the server clock.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using System;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompSanctuaryMakerCraftingController : DecorViewCompUIIconController
    {
        public override System.Collections.IEnumerator OnDecorSlotStateChanged(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, DecorSlotState oldState, DecorSlotState newState)
        {
            var c = comp as DecorViewCompSanctuaryMakerCrafting;
            if (c == null) yield break;

            if (newState is DecorSlotStateCraft)
            {
                var craftState = newState as DecorSlotStateCraft;
                var craftSlot = GetCraftingSlot(craftState);
                var isCrafting = craftSlot != null;
                if (isCrafting)
                {
                    var view = InstantiateIcon(game, gameView, c).GetComponent<SanctuaryMakerCraftingView>();
                    // The item must resolve to CraftItemData; its craftSec becomes the bar maximum
                    // that progress is measured against.
                    var itemData = ItemData.GetItemById(craftSlot.craftItemId) as CraftItemData;
                    view.timerBar.UpdateMaxValue(0, itemData.craftSec);
                    UpdateCraftingTimer(game, gameView, decorView, comp);
                }
                else
                {
                    RemoveIcon(game, gameView, c);
                }
                decorView.anim.SetBool("IsCrafting", isCrafting);
            }
            else
            {
                RemoveIcon(game, gameView, c);
                decorView.anim.SetBool("IsCrafting", false);
            }

            yield break;
        }

        public override void OnUpdate10FPS(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            base.OnUpdate10FPS(game, gameView, decorView, comp);

            UpdateCraftingTimer(game, gameView, decorView, comp);
        }

        /// <summary>
        /// Only the first slot in state 1 is tracked, in list order; null means nothing is
        /// crafting.
        /// </summary>
        private CraftSlot GetCraftingSlot(DecorSlotStateCraft craftState)
        {
            foreach (var craftSlot in craftState.craftSlots)
            {
                if (craftSlot.craftState == 1) return craftSlot;
            }

            return null;
        }

        private void UpdateCraftingTimer(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            // Reads the model slot on each tick instead of a cached state, so the timer follows
            // changes made between state-change events.
            var ds = game.GetDecorSlot(comp.DecorView.DecorSlotId);

            if (ds.decorSlotState is DecorSlotStateCraft)
            {
                var state = ds.decorSlotState as DecorSlotStateCraft;

                var craftSlot = GetCraftingSlot(state);
                if (craftSlot == null) return;

                // craftEndAt is read as Unix seconds; a finished craft gives a negative span,
                // which is clamped to zero so the bar stays full and the timer shows zero.
                var remain = DateTimeOffset.FromUnixTimeSeconds(craftSlot.craftEndAt) - global::ServerTimeSubManager.serverTimeUtc;
                if (remain < TimeSpan.Zero) remain = TimeSpan.Zero;

                var sanctuaryCraftingView = (comp as DecorViewCompSanctuaryMakerCrafting).iconInstance?.GetComponent<SanctuaryMakerCraftingView>();
                if (sanctuaryCraftingView != null)
                {
                    var remainSec = UnityEngine.Mathf.CeilToInt((float)remain.TotalSeconds);
                    if (remainSec != sanctuaryCraftingView.LastRemainTimeSec)
                    {
                        // Example: craftSec 60 with 12.3 s left rounds up to 13, so the bar stands
                        // at 47 of 60 and the timer reads 13 seconds.
                        var progressSec = sanctuaryCraftingView.timerBar.GetMaxValue(0) - remainSec;
                        sanctuaryCraftingView.timerBar.UpdateValue(0, progressSec);
                        sanctuaryCraftingView.uiTimer.SetTimeSpan(TimeSpan.FromSeconds(remainSec));
                    }
                }
            }
        }
    }
}
