/*
 * Fills and updates one merge order cell: reward previews, one view per required item, and a unit
 * sprite that lives under a separate parent. Initialize builds all three and then runs the
 * completion refresh. That refresh compares the order's status flag with the flag the cell last
 * stored, marks items, plays the cheer effects and shows the claim button. Unload and SetDisplay
 * handle the unit anchor explicitly because it is not a child of the cell.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.Audio;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIMergeOrderCellExt
    {
        /// <summary>
        /// Cached once by GetUnitViewPrefab and shared by every cell.
        /// </summary>
        static SkyAssetPrefab UnitViewPrefab;

        static string Str_Completed_;
        /// <summary>
        /// Lazily cached key for the "Completed" marker, looked up through ObjectData on item views
        /// and on the unit anchor.
        /// </summary>
        static string Str_Completed
        {
            get
            {
                if (Str_Completed_ == null)
                {
                    Str_Completed_ = "Completed";
                }

                return Str_Completed_;
            }
        }

        static string Str_Emojis_;
        /// <summary>
        /// Lazily cached key for the emoji particle system on the unit anchor.
        /// </summary>
        static string Str_Emojis
        {
            get
            {
                if (Str_Emojis_ == null)
                {
                    Str_Emojis_ = "Emojis";
                }

                return Str_Emojis_;
            }
        }

        public static void Initialize(HouseGame game, HouseGameView gameView, UIMergeOrderCell cellView, uint orderId, Transform unitParent)
        {
            var mergeOrder = game.mergeEventManager.orders.GetMergeOrder(orderId);
            if (mergeOrder == null)
            {
                cellView.Unload();
                return;
            }

            LootChest[] rewards = mergeOrder.rewards;

            // Pools are released before refilling, so a reused cell never keeps views from a
            // previous order.
            cellView.rewardPool.ReleaseAll();
            foreach (var reward in rewards)
            {
                var previewReward = cellView.rewardPool.Get<UIChestInfo>();
                previewReward.Initialize(game, gameView, reward);

                var locObject = previewReward.GetComponent<UIText>();
                locObject.text.SetText(new StringParamLoc(ScriptLocalization.Common.AddCount, reward.dropCount));
            }

            var orderItems = mergeOrder.itemIds;

            cellView.itemPool.ReleaseAll();
            // Duplicate template ids each get their own view, which is why the completion refresh
            // matches views by occurrence.
            for (int i = 0; i < orderItems.Count; i++)
            {
                string itemTemplateId = orderItems[i];
                var mergeItemInfo = cellView.itemPool.Get<UIMergeItemInfo>();
                mergeItemInfo.Initialize(game, gameView, itemTemplateId);
            }

            InitializeUnit(cellView, mergeOrder, unitParent);

            RefreshCompletionStatus(game, gameView, cellView, mergeOrder);
        }

        public static void Unload(UIMergeOrderCell cellView)
        {
            cellView.itemPool?.ReleaseAll();
            cellView.rewardPool?.ReleaseAll();

            // The unit anchor sits under the scroller's unit parent, so releasing the cell's pools
            // would leave it behind. It is destroyed and both references are cleared, so the next
            // InitializeUnit builds a new one.
            if (cellView.UnitSpriteAnchor != null)
            {
                cellView.UnitSpriteAnchor.Unload();
                UnityEngine.Object.Destroy(cellView.UnitSpriteAnchor.gameObject);
                cellView.UnitSpriteAnchor = null;
                cellView.UnitSprite = null;
            }

            // Clearing onClick stops a pooled cell from calling a previous order's handler.
            cellView.onClick = null;
        }

        public static void OnButtonClick(UIMergeOrderCell cellView)
        {
            cellView.onClick?.Invoke(cellView.OrderId);
        }

        public static void SetDisplay(UIMergeOrderCell cellView, bool isDisplay)
        {
            cellView.gameObject.SetActive(isDisplay);

            // Toggled together with the cell because the unit anchor is outside the cell's
            // hierarchy.
            if (cellView.UnitSpriteAnchor != null)
            {
                cellView.UnitSpriteAnchor.gameObject.SetActive(isDisplay);
            }
        }

        public static void RefreshCompletionStatus(HouseGame game, HouseGameView gameView, UIMergeOrderCell cellView, MergeOrder order)
        {
            // The previous flag must be read before it is overwritten, so that newly completed
            // items can be detected.
            int oldCompletionStatus = cellView.ItemStatusFlag;
            cellView.ItemStatusFlag = order.statusFlag;
            
            var orderItems = order.itemIds;
            bool isCellComplete = true;
            bool isPartialCompletion = false;
            int partialCompletionCount = 0;
            for (int i = 0; i < orderItems.Count; i++)
            {
                string itemTemplateId = orderItems[i];
                bool isItemCompleted = order.IsOrderItemCompletedByIndex(i);
                if (!isItemCompleted)
                {
                    isCellComplete = false;
                }
                else
                {
                    partialCompletionCount ++;
                    // Set on the first such item. It gates the emoji burst and the sound below, so
                    // a refresh with no newly completed item plays nothing.
                    if (isPartialCompletion == false &&
                        MergeOrder.IsOrderItemCompletedByIndex(oldCompletionStatus, i) == false)
                    {
                        // item is completed now but didn't before
                        isPartialCompletion = true;
                    }
                }

                // Item views are matched by template id. The n-th occurrence of an id in the order
                // marks the n-th active view with that id.
                int occurrence = 0;
                // Example: for items A, B, A at index 2 the count is 1, so the first active A view
                // is skipped and the second one is marked.
                for (int j = 0; j < i; j++)
                {
                    if (orderItems[j] == itemTemplateId)
                        occurrence++;
                }

                var pool = cellView.itemPool;
                var itemInfos = pool.GetActiveObjects<UIMergeItemInfo>();
                foreach (var itemInfo in itemInfos)
                {
                    if (itemInfo.TemplateId != itemTemplateId)
                        continue;

                    if (occurrence-- > 0)
                        continue;

                    itemInfo.GetComponent<ObjectData>().GetData(Str_Completed).SetActive(isItemCompleted);
                    break;
                }
            }
            
            if (cellView.UnitSpriteAnchor != null)
            {
                var spriteData = cellView.UnitSpriteAnchor.GetComponent<ObjectData>();
                spriteData.GetData(Str_Completed).SetActive(isCellComplete);

                if (isPartialCompletion)
                {
                    var ps = spriteData.GetData<ParticleSystem>(Str_Emojis);
                    ParticleSystem.EmissionModule EmojisEmission = ps.emission;

                    // A full completion bursts five emoji particles and plays the order-complete
                    // sound. A partial one bursts one particle and plays the partial sound.
                    if (isCellComplete)
                    {
                        EmojisEmission.SetBurst(0, new ParticleSystem.Burst(0f, 1f, 5, 0.15f));
                        AudioUtil.PlaySound(ViewMergeUtil.Audio_MergeOrderComplete);
                    }
                    else
                    {
                        EmojisEmission.SetBurst(0, new ParticleSystem.Burst(0f, 1f, 1, 0.15f));
                        AudioUtil.PlaySound(ViewMergeUtil.Audio_MergeOrderCompletePartial);
                    }

                    ps.gameObject.SetActive(isPartialCompletion);
                    ps.Play();
                }
            }

            if (cellView.UnitSprite != null)
            {
                // IsHappy is 1 only when every item is complete, and Cheer fires on each refresh
                // that finds the cell complete.
                cellView.UnitSprite.anim.SetFloat("IsHappy", isCellComplete ? 1f : 0f);

                if (isCellComplete)
                {
                    cellView.UnitSprite.anim.SetTrigger("Cheer");
                }
            }

            // The claim button appears only when every item is complete. For an order with no
            // items the loop never runs, so the cell counts as complete.
            cellView.button.gameObject.SetActive(isCellComplete);
        }

        public static Transform GetOrderItemTransform(UIMergeOrderCell cellView, string itemTemplateId)
        {
            // Returns the first active item view with the id, so with duplicates it is the
            // earliest one. A null cell or no match logs a warning and returns null.
            if (cellView != null)
            {
                var pool = cellView.itemPool;
                var itemInfos = pool.GetActiveObjects<UIMergeItemInfo>();
                foreach (var itemInfo in itemInfos)
                {
                    if (itemInfo.TemplateId != itemTemplateId)
                        continue;

                    return itemInfo.transform;
                }
            }

            SkyDebug.LogWarning("[UIMergeOrderCellExt].GetOrderItemTransform Item not found in order [" + itemTemplateId + "]");
            return null;
        }

        /// <summary>
        /// Yielded by the scroller's queue, so a non-instant add holds the queue for half a second
        /// before the next entry.
        /// </summary>
        public static IEnumerator OnOrderCreated(UIMergeOrderCell cellView, bool isInstant)
        {
            if (isInstant == false)
            {
                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// A non-instant removal waits one second, then returns the cell to its pool.
        /// </summary>
        public static IEnumerator OnOrderRemoved(UIMergeOrderCell cellView, bool isInstant)
        {
            if (isInstant == false)
            {
                yield return new WaitForSeconds(1f);
            }

            cellView.poolChild.Release();
        }

        public static void OnOrderComplete(UIMergeOrderCell cellView, LootChest[] rewards)
        {
            // Hides the claim button at once, so it can't be pressed again while the removal waits
            // in the scroller's queue.
            cellView.button.gameObject.SetActive(false);
        }

        static SkyAssetPrefab GetUnitViewPrefab()
        {
            return UnitViewPrefab ?? (UnitViewPrefab = new SkyAssetPrefab(AssetLoadType.Addressable, new string[] { "event/merge/shared/prefabs", "UnitView_MergeOrder" }));
        }

        static void InitializeUnit(UIMergeOrderCell cellView, MergeOrder order, Transform unitParent)
        {
            Anchor unitAnchor = cellView.UnitSpriteAnchor;

            // The anchor is created only on first use and reused afterwards. FollowObject, when
            // present, keeps it on the cell's unit location.
            if (unitAnchor == null)
            {
                unitAnchor = GetUnitViewPrefab().Instantiate<Anchor>();
                unitAnchor.transform.SetParent(unitParent, false);
                cellView.UnitSpriteAnchor = unitAnchor;
                unitAnchor.GetComponent<FollowObject>()?.SetTarget(cellView.locUnit);
            }

            var template = UnitTemplate.GetUnitById(order.unitTemplateId);
            // Set on every call, so a reused anchor takes the current order's unit template
            // prefab.
            unitAnchor.SetPrefab(template.spritePrefab);

            var sprite = unitAnchor.AddOrGetChild<UnitSprite>();
            sprite.SetOrientation(true);
            cellView.UnitSprite = sprite;
        }
    }
}
