/*
 * Draws the plant on a sanctuary pot as a child object while the pot is growing or ready to
 * harvest, and picks one of three prefabs by growth progress. A state change stores the grown
 * item's id on the component and clears the child when display ends. Every ten-per-second tick
 * then recomputes progress from the server clock and swaps the prefab only when the tier changes.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompSanctuaryPotGrowItemController : DecorViewCompChildObjectController
    {
        public override System.Collections.IEnumerator OnDecorSlotStateChanged(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, DecorSlotState oldState, DecorSlotState newState)
        {
            var c = comp as DecorViewCompSanctuaryPotGrowItem;
            if (c == null) yield break;

            // The child is removed only when display ends; a growing to can-harvest change keeps
            // it and lets the tier check decide.
            if (IsDecorStateNeedGrowItemDisplay(oldState) && !IsDecorStateNeedGrowItemDisplay(newState))
            {
                c.GrowItemId = null;
                RemoveChild(game, gameView, c);
            }

            if (IsDecorStateNeedGrowItemDisplay(newState))
            {
                c.GrowItemId = GetGrowItemId(newState);
                UpdateGrowItemByProgress(game, gameView, decorView, c);
            }

            yield break;
        }

        public override void OnUpdate10FPS(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            base.OnUpdate10FPS(game, gameView, decorView, comp);

            UpdateGrowItemByProgress(game, gameView, decorView, comp);
        }

        private bool IsDecorStateNeedGrowItemDisplay(DecorSlotState decorSlotState)
        {
            if (decorSlotState is DecorSlotStateGrowing || decorSlotState is DecorSlotStateCanHarvest) return true;

            return false;
        }

        private string GetGrowItemId(DecorSlotState decorSlotState)
        {
            if (decorSlotState is DecorSlotStateGrowing) return (decorSlotState as DecorSlotStateGrowing).growItemId;
            if (decorSlotState is DecorSlotStateCanHarvest) return (decorSlotState as DecorSlotStateCanHarvest).growItemId;

            return null;
        }

        private void UpdateGrowItemByProgress(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            var c = comp as DecorViewCompSanctuaryPotGrowItem;
            if (c == null) return;

            // When the stored id gives no GrowItemData, nothing is drawn or changed.
            var itemData = ItemData.GetItemById(c.GrowItemId) as GrowItemData;
            if (itemData == null) return;

            var ds = game.GetDecorSlot(comp.DecorView.DecorSlotId);

            // Outside the growing state the remaining time stays 0, so a can-harvest pot gets
            // progress 1 and tier 2.
            var remainSec = 0f;
            if (ds.decorSlotState is DecorSlotStateGrowing)
            {
                remainSec = (float)((ds.decorSlotState as DecorSlotStateGrowing).growUntil - global::ServerTimeSubManager.serverTimeNow).TotalSeconds;
            }

            var progress = 1f - remainSec / itemData.growSec;

            var newTier = 0;
            // Progress below 0.4 is tier 0, from 0.4 up to 1 is tier 1, and 1 or more is tier 2;
            // e.g. growSec 100 with 50 s left gives 0.5 and tier 1.
            if (progress >= 1f) newTier = 2;
            else if (progress >= 0.4f) newTier = 1;

            // A child is built when none exists or the tier moved; the old child is removed only
            // on a tier change, so a same-tier rebuild just fills the empty spot.
            if (c.childInstance == null || c.GrowTier != newTier)
            {
                if (c.GrowTier != newTier)
                {
                    c.GrowTier = newTier;
                    RemoveChild(game, gameView, c);
                }

                SkyAssetPrefab prefab = null;
                switch (newTier)
                {
                    case 0:
                        prefab = itemData.sprite0Prefab;
                        break;
                    case 1:
                        prefab = itemData.sprite1Prefab;
                        break;
                    case 2:
                        prefab = itemData.sprite2Prefab;
                        break;
                }
                InstantiateChild(game, gameView, c, prefab);
            }
        }
    }
}
