/*
 * Shows a countdown icon while a sanctuary pot is growing. A state change removes the old icon
 * when the growing state is left, then makes a new one with its bar maximum set to the item's grow
 * time. Every ten-per-second tick recomputes the remaining time from the state's growUntil and the
 * server clock.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using System;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompSanctuaryPotGrowingController : DecorViewCompUIIconController
    {
        public override System.Collections.IEnumerator OnDecorSlotStateChanged(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, DecorSlotState oldState, DecorSlotState newState)
        {
            var c = comp as DecorViewCompSanctuaryPotGrowing;
            if (c == null) yield break;

            if (oldState is DecorSlotStateGrowing)
            {
                RemoveIcon(game, gameView, c);
            }

            if (newState is DecorSlotStateGrowing)
            {
                var view = InstantiateIcon(game, gameView, c).GetComponent<SanctuaryPotGrowingView>();
                // The grow item must resolve to GrowItemData, whose growSec is the bar maximum.
                var itemData = ItemData.GetItemById((newState as DecorSlotStateGrowing).growItemId) as GrowItemData;
                view.timerBar.UpdateMaxValue(0, itemData.growSec);
                UpdateGrowingTimer(game, gameView, decorView, comp);
            }

            yield break;
        }

        public override void OnUpdate10FPS(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            base.OnUpdate10FPS(game, gameView, decorView, comp);

            UpdateGrowingTimer(game, gameView, decorView, comp);
        }

        private void UpdateGrowingTimer(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            var ds = game.GetDecorSlot(comp.DecorView.DecorSlotId);

            if (ds.decorSlotState is DecorSlotStateGrowing)
            {
                var state = ds.decorSlotState as DecorSlotStateGrowing;

                var remain = state.growUntil - global::ServerTimeSubManager.serverTimeUtc;
                // Past the end time the span would be negative, so it is clamped to zero and the
                // bar shows full.
                if (remain < TimeSpan.Zero) remain = TimeSpan.Zero;

                // With no icon there is nothing to draw, but the model is still read on each tick.
                var sanctuaryGrowingView = (comp as DecorViewCompSanctuaryPotGrowing).iconInstance?.GetComponent<SanctuaryPotGrowingView>();
                if (sanctuaryGrowingView != null)
                {
                    var remainSec = UnityEngine.Mathf.CeilToInt((float)remain.TotalSeconds);
                    if (remainSec != sanctuaryGrowingView.LastRemainTimeSec)
                    {
                        // Example: growSec 300 with 120.4 s left rounds up to 121, so the bar
                        // shows 179 of 300 and the timer reads 121 seconds.
                        var progressSec = sanctuaryGrowingView.timerBar.GetMaxValue(0) - remainSec;
                        sanctuaryGrowingView.timerBar.UpdateValue(0, progressSec);
                        sanctuaryGrowingView.uiTimer.SetTimeSpan(TimeSpan.FromSeconds(remainSec));
                    }
                }
            }
        }
    }
}
