/*
 * Drives the on-board view of one merge item: it builds the icon and its attachments from the
 * item's template and status, plays spawn and remove animations, runs the generator cooldown bar,
 * flies the item across the screen and passes pointer and drag events on to the view's callbacks.
 * Attachments live in the view's ItemAttachments array, indexed by attachment type. They are
 * created only through GetOrCreateAttachment and removed only through DestroyAttachment, and both
 * keep the animator flags and the onAttachmentsChanged listeners in step. Initialize fills a fresh
 * array and must run before the other helpers. Unload, or the removal coroutine, tears everything
 * down before the view is pooled or destroyed.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using static Miraren.UI.UIExtensions;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Stateless helpers. All per-item state, such as attachments, the cooldown coroutine, the drag
    /// flag and the complete-order flag, is stored on the UIMergeBoardItemView passed in.
    /// </summary>
    public static class UIMergeBoardItemViewExt
    {
        #region Local variables

        /// <summary>
        /// Animator parameter hashes are computed once and shared by every item view. SetTrigger
        /// and ResetTrigger use them instead of string lookups.
        /// </summary>
        private static readonly int AnimatorTriggerSpawn = Animator.StringToHash("TriggerSpawn");
        private static readonly int AnimatorTriggerRemove = Animator.StringToHash("TriggerRemove");
        private static readonly int AnimatorTriggerIdleSolver = Animator.StringToHash("TriggerIdleSolver");

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the view for one item. The icon is set up before the final-tier and status
        /// attachments. RefreshCDTimer runs last because it reads the Generator attachment that
        /// InitializeItemIcon creates.
        /// </summary>
        public static void Initialize(
            UIMergeBoardView boardView,
            UIMergeBoardItemView itemView,
            MergeItem mergeItem,
            MergeSpawnContext spawnContext)
        {
            // With a null item the view is left untouched, and ItemAttachments is not allocated.
            if (mergeItem == null)
            {
                return;
            }
            // A fresh array has one slot per attachment type. The slot index is the enum value
            // cast to int, so the enum values must stay below ATTACHMENT_COUNT.
            itemView.ItemAttachments = new UnityEngine.Object[UIMergeItemAttachmentUtil.ATTACHMENT_COUNT];

            // Items restored at game start are passed isGameStart so that attachment views can be
            // told the item was not newly spawned. SpawnMergeParticles checks the same context to
            // skip the spawn VFX.
            bool isGameStart = spawnContext is MergeSpawnContextInitialization;
            InitializeItemIcon(itemView, mergeItem, isGameStart);
            RandomizeItemIconPosition(itemView);

            SpawnMergeParticles(itemView, mergeItem, spawnContext);
            InitializeFinalTierIcon(itemView, mergeItem, isGameStart);
            InitializeStatus(boardView, itemView, mergeItem.status, isGameStart);

            RefreshCDTimer(itemView, mergeItem);
        }

        /// <summary>
        /// Removal runs as a coroutine on the view itself, so the view must be active when this is
        /// called.
        /// </summary>
        public static void RequestDestroy(UIMergeBoardItemView itemView, string context)
        {
            itemView.StartCoroutine(DestroyingAnimation(itemView, context));
        }

        private static IEnumerator DestroyingAnimation(UIMergeBoardItemView itemView, string context)
        {
            // Attachments and the cooldown coroutine are torn down before the remove animation
            // plays, so they do not outlive the one-second wait.
            UnloadAttachments(itemView);

            itemView.anim.SetTrigger(AnimatorTriggerRemove);

            // The fixed one-second wait gives the remove animation time to play before the object
            // goes back to the pool or is destroyed.
            yield return new WaitForSeconds(1.0f);

            // Pooled views are released for reuse. Views without a pool component are unloaded and
            // destroyed outright.
            if (itemView.GetComponent<GameObjectPoolChild>() != null)
            {
                itemView.GetComponent<GameObjectPoolChild>().Release();
            }
            else
            {
                itemView.Unload();
                Object.Destroy(itemView.gameObject);
            }
        }

        /// <summary>
        /// Passing isUnloading = true lets the Bubble attachment be removed here without the
        /// exception DestroyAttachment throws otherwise. The cooldown coroutine is stopped and the
        /// complete-order flag is cleared, so a reused view starts with no panels shown.
        /// </summary>
        public static void UnloadAttachments(UIMergeBoardItemView itemView)
        {
            if (itemView.ItemAttachments != null)
            {
                for (int i = 0; i < itemView.ItemAttachments.Length; i++)
                {
                    if (itemView.ItemAttachments[i] != null)
                    {
                        DestroyAttachment(itemView, (MergeItemAttachmentType)i, true);
                    }
                }
            }

            if (itemView.CdCoroutine != null)
            {
                itemView.StopCoroutine(itemView.CdCoroutine);
                itemView.CdCoroutine = null;
            }

            SetIsCompleteOrder(itemView, false);
        }

        public static void Unload(UIMergeBoardView boardView, UIMergeBoardItemView itemView)
        {
            // Every step uses a null-conditional call, so a view with missing parts can still be
            // unloaded.
            itemView.iconRndr?.Unload();
            itemView.anchorIconOverride?.Unload();
            // Pending triggers are cleared so that a pooled view reused for another item does not
            // replay a stale spawn, remove or idle-solver transition.
            itemView.anim?.ResetTrigger(AnimatorTriggerRemove);
            itemView.anim?.ResetTrigger(AnimatorTriggerIdleSolver);
            itemView.anim?.ResetTrigger(AnimatorTriggerSpawn);

            // Remove all Attachments manually.
            UnloadAttachments(itemView);
        }

        /// <summary>
        /// Only draggable generator items show a cooldown. Any running timer coroutine is stopped
        /// first, so at most one HandleCdTimer runs per view.
        /// </summary>
        public static void RefreshCDTimer(UIMergeBoardItemView itemView, MergeItem mergeItem)
        {
            if (mergeItem is not MergeGenItem)
            {
                return;
            }

            if (!mergeItem.status.IsDraggable())
            {
                return;
            }

            if (itemView.CdCoroutine != null)
            {
                itemView.StopCoroutine(itemView.CdCoroutine);
                itemView.CdCoroutine = null;
            }

            // The Generator attachment's active VFX is hidden while the cooldown runs and shown
            // once it has ended.
            GameObject activeVfx = GetAttachment<ObjectData>(itemView, MergeItemAttachmentType.Generator).GetData("ActiveVfx");

            MergeGenItem genItem = mergeItem as MergeGenItem;
            // cdUntil is compared with server time in Unix seconds. A value in the future starts
            // the progress coroutine. Otherwise the CdTimer bar is removed.
            if (genItem.cdUntil > ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds())
            {
                MBGenItemTemplate genItemTemplate = MBItemTemplate.GetById(genItem.templateId) as MBGenItemTemplate;
                itemView.CdCoroutine = itemView.StartCoroutine(HandleCdTimer(itemView, genItemTemplate.cdSec, genItem.cdUntil));
                activeVfx.SetActive(false);
            }
            else
            {
                DestroyAttachment(itemView, MergeItemAttachmentType.CdTimer);
                activeVfx.SetActive(true);
            }
        }

        /// <summary>
        /// The flag is stored on the view so that OnPlacedDown can show the panels again after
        /// OnPickUp has hidden them.
        /// </summary>
        public static void SetIsCompleteOrder(UIMergeBoardItemView itemView, bool isCompleteOrder)
        {
            itemView.IsCompleteOrder = isCompleteOrder;
            foreach (var completePanel in itemView.completePanels)
            {
                completePanel.SetActive(isCompleteOrder);
            }
        }

        /// <summary>
        /// Moves the item from a screen point to a target that may move, since toScreenPosFunc is
        /// called again each frame. Moving to the last sibling draws it on top. Raycasts are
        /// blocked during the flight, so it cannot be picked up, and are re-enabled before
        /// doneCallback.
        /// </summary>
        public static IEnumerator FlyTo(UIMergeBoardItemView itemView, Vector3 fromScreenPos, System.Func<Vector2> toScreenPosFunc, System.Action doneCallback = null)
        {
            itemView.transform.SetAsLastSibling();
            itemView.canvasGroup.blocksRaycasts = false;

            // The scale pops to 1.45 at 15% of the flight and then settles. The last key sits at
            // time 1.5, so the settling continues after the movement ends.
            AnimationCurve scaleCurve = new AnimationCurve(
                new Keyframe(0, 1f, 2f, 2f),
                new Keyframe(0.15f, 1.45f, 0f, 0f),
                new Keyframe(0.65f, 1.2f, -0.5f, -0.5f),
                new Keyframe(0.9f, 1.05f, -0.2f, -0.2f),
                new Keyframe(1.5f, 1.0f, 0, 0)
            );
            float duration = 0.4f;

            Camera camera = itemView.GetCamera();
            var elapsedTime = 0f;
            while (elapsedTime < duration)
            {
                float percentage = elapsedTime / duration;
                Vector2 toScreenPos = toScreenPosFunc();
                // The eased screen point is turned into world space by the camera and then into
                // the parent's local space, so the flight is correct under any parent transform.
                Vector3 interpolatedPosition = DG.Tweening.DOVirtual.EasedValue(fromScreenPos, toScreenPos, percentage, DG.Tweening.Ease.OutQuart);
                float scale = scaleCurve.Evaluate(percentage);
                Vector3 worldPos = camera.ScreenToWorldPoint(interpolatedPosition);
                Vector2 movePos = itemView.transform.parent.worldToLocalMatrix * worldPos;
                itemView.transform.localPosition = movePos;
                itemView.transform.localScale = new Vector3(scale, scale, scale);
                // The yield comes before elapsedTime is advanced, so the first frame is drawn at
                // percentage 0 at the start point.
                yield return null;
                elapsedTime += Time.deltaTime;
            }

            // Snaps to the exact target, because the loop stops at some percentage below 1.
            Vector3 toWorldPos = camera.ScreenToWorldPoint(toScreenPosFunc());
            Vector2 toMovePos = itemView.transform.parent.worldToLocalMatrix * toWorldPos;
            itemView.transform.localPosition = toMovePos;
            // With duration 0.4 and a last key time of 1.5, scaleDuration is 0.6 s. The loop below
            // keeps dividing by 0.4, so percentage runs from about 1 up to 1.5 and ends on the
            // curve's final value, 1.0.
            float scaleDuration = duration * scaleCurve.keys[scaleCurve.keys.Length - 1].time;
            while (elapsedTime < scaleDuration)
            {
                float percentage = elapsedTime / duration;
                float scale = scaleCurve.Evaluate(percentage);
                itemView.transform.localScale = new Vector3(scale, scale, scale);
                yield return null;
                elapsedTime += Time.deltaTime;
            }
            itemView.transform.localScale = Vector3.one;

            itemView.canvasGroup.blocksRaycasts = true;
            doneCallback?.Invoke();
        }

        /// <summary>
        /// Shows a template's icon on a view that has no board item behind it. The sprite or prefab
        /// logic matches InitializeItemIcon, but no status or attachment is created. Returns null
        /// when the view or the template is missing.
        /// </summary>
        public static UIMergeBoardItemView InitializeDummyView(UIMergeBoardItemView itemView, string itemTemplateId)
        {
            if (itemView != null)
            {
                var itemTemplate = MBItemTemplate.GetById(itemTemplateId);
                if (itemTemplate == null)
                {
                    SkyDebug.LogError("[InitializeDummyView].CreateDummyView MBItemTemplate not found [" + itemTemplateId + "]");
                    return null;
                }

                if (itemTemplate.iconSprite != null)
                {
                    itemView.iconRndr.SetAndUpdateSprite(itemTemplate.iconSprite);
                    itemView.anchorIconOverride.RemoveChild();
                }
                // When a template has both a sprite and an override prefab, the prefab wins
                // because the sprite renderer is unloaded right after being set.
                if (itemTemplate.overridePrefab != null)
                {
                    itemView.iconRndr.Unload();
                    itemView.anchorIconOverride.SetPrefab(itemTemplate.overridePrefab);
                    itemView.anchorIconOverride.AddChild();
                }
                return itemView;
            }
            SkyDebug.LogError("[InitializeDummyView].CreateDummyView Null itemView");
            return null;
        }

        public static void OnButtonPress(UIMergeBoardItemView itemView)
        {
            itemView.onPress?.Invoke();
        }

        public static void OnButtonRelease(UIMergeBoardItemView itemView)
        {
            itemView.onRelease?.Invoke();
        }

        /// <summary>
        /// IsDragging marks that a drag has begun. OnDrag and OnEndDrag ignore events unless it is
        /// set.
        /// </summary>
        public static void OnBeginDrag(UIMergeBoardItemView itemView, PointerEventData eventData)
        {
            SkyDebug.Log($"[UIMergeBoardItemViewExt].OnBeginDrag {itemView.ItemUUID}");
            itemView.IsDragging = true;
            itemView.onBeginDrag?.Invoke(eventData);
        }

        public static void OnDrag(UIMergeBoardItemView itemView, PointerEventData eventData)
        {
            if (itemView.IsDragging)
            {
                itemView.onDrag?.Invoke(eventData);
            }
        }

        public static void OnEndDrag(UIMergeBoardItemView itemView, PointerEventData eventData)
        {
            if (!itemView.IsDragging)
            {
                return;
            }
            itemView.IsDragging = false;
            itemView.onEndDrag?.Invoke(eventData);
        }

        /// <summary>
        /// Clears the flag without invoking onEndDrag, so a drag cancelled here gets no end
        /// callback, and later drag or end events from the same pointer are dropped.
        /// </summary>
        public static void ForceEndDrag(UIMergeBoardItemView itemView)
        {
            SkyDebug.Log($"[UIMergeBoardItemViewExt].ForceEndDrag {itemView.ItemUUID}");
            itemView.IsDragging = false;
        }

        /// <summary>
        /// Only the panels are hidden. IsCompleteOrder stays as it is, so OnPlacedDown can restore
        /// them.
        /// </summary>
        public static void OnPickUp(UIMergeBoardItemView itemView)
        {
            foreach (var completePanel in itemView.completePanels)
            {
                completePanel.SetActive(false);
            }
        }

        public static void OnPlacedDown(UIMergeBoardItemView itemView)
        {
            foreach (var completePanel in itemView.completePanels)
            {
                completePanel.SetActive(itemView.IsCompleteOrder);
            }
        }

        /// <summary>
        /// The status attachments are rebuilt for the new status. InitializeItemIcon skips the icon
        /// while the status is Final, so on leaving Final for a status numerically at or below
        /// Bubble, the icon is loaded again from the board's current item.
        /// </summary>
        public static void OnStatusChanged(
            UIMergeBoardItemView itemView,
            MergeItemStatus oldStatus,
            MergeItemStatus newStatus)
        {
            InitializeStatus(itemView.BoardView, itemView, newStatus, false);
            if (oldStatus == MergeItemStatus.Final && newStatus <= MergeItemStatus.Bubble)
            {
                MergeItem mergeItem = itemView.BoardView.Board.GetBoardItemByUuid(itemView.ItemUUID);
                InitializeItemIcon(itemView, mergeItem, false);
            }
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Offsets the button by up to one unit per 136.5 pixels of item width and tilts it by up
        /// to one degree, so items on the board do not line up exactly. For example, a rect 273
        /// wide gives a ratio of 2 and an offset inside a circle of radius 2.
        /// </summary>
        private static void RandomizeItemIconPosition(UIMergeBoardItemView itemView)
        {
            RectTransform itemRt = itemView.GetComponent<RectTransform>();
            if (itemRt == null)
            {
                return;
            }
            float templateSpriteSize = 136.5f;
            float scaleRatio = itemRt.rect.size.x / templateSpriteSize;
            itemView.button.transform.localPosition += ((Vector3)UnityEngine.Random.insideUnitCircle) * scaleRatio;
            itemView.button.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-1f, 1f));
        }

        /// <summary>
        /// Loads the template's sprite or override prefab unless the item is Final. Idle items also
        /// get a Generator attachment if they are MergeGenItem, or an Evolve attachment if their
        /// template is an evolve template.
        /// </summary>
        private static void InitializeItemIcon(
            UIMergeBoardItemView itemView,
            MergeItem mergeItem,
            bool isGameStart)
        {
            if (mergeItem == null)
            {
                return;
            }

            if (mergeItem.status != MergeItemStatus.Final)
            {
                MBItemTemplate mbTemplate = MBItemTemplate.GetById(mergeItem.templateId);
                if (mbTemplate.iconSprite != null)
                {
                    itemView.iconRndr.SetAndUpdateSprite(mbTemplate.iconSprite);
                    itemView.anchorIconOverride.RemoveChild();
                }
                if (mbTemplate.overridePrefab != null)
                {
                    itemView.iconRndr.Unload();
                    itemView.anchorIconOverride.SetPrefab(mbTemplate.overridePrefab);
                    itemView.anchorIconOverride.AddChild();
                }
            }

            if (mergeItem.status == MergeItemStatus.Idle)
            {
                // Generator/Evolve VFX
                MergeItemAttachmentType attchType = MergeItemAttachmentType.None;
                if (mergeItem is MergeGenItem)
                {
                    attchType = MergeItemAttachmentType.Generator;
                }
                else if (MBItemTemplate.GetById(mergeItem.templateId) is MBEvolveItemTemplate)
                {
                    attchType = MergeItemAttachmentType.Evolve;
                }

                if (attchType != MergeItemAttachmentType.None)
                {
                    GetOrCreateAttachment(itemView, attchType, itemView.iconParent, isGameStart);
                }
            }
        }

        /// <summary>
        /// Only the last item of its series gets a final-tier attachment. Loot templates use
        /// FinalTierMax with its active VFX switched on, and all others use FinalTierStar. The type
        /// that does not apply is destroyed, so switching between the two cannot leave a stale
        /// badge.
        /// </summary>
        private static void InitializeFinalTierIcon(
            UIMergeBoardItemView itemView,
            MergeItem mergeItem,
            bool isGameStart)
        {
            if (mergeItem == null)
            {
                return;
            }

            string itemTemplateId = mergeItem.templateId;
            MBItemTemplate mbTemplate = MBItemTemplate.GetById(itemTemplateId);
            MBItemSeriesTemplate mbSeriesTemplate = MBItemSeriesTemplate.GetById(mbTemplate.mbSeriesId);

            List<MergeItemAttachmentType> finalTierAttchTypes = new List<MergeItemAttachmentType>()
            {
                MergeItemAttachmentType.FinalTierStar,
                MergeItemAttachmentType.FinalTierMax,
            };
            foreach (MergeItemAttachmentType finalTierAttchType in finalTierAttchTypes)
            {
                bool isLoot = mbTemplate is MBLootItemTemplate;
                bool isAttchTypeMatch = isLoot ? finalTierAttchType == MergeItemAttachmentType.FinalTierMax
                                               : finalTierAttchType == MergeItemAttachmentType.FinalTierStar;
                bool isFinalTier = mbSeriesTemplate.IsFinalItem(itemTemplateId) && isAttchTypeMatch;
                if (isFinalTier)
                {
                    ObjectData attchObj = GetOrCreateAttachment<ObjectData>(itemView, finalTierAttchType, itemView.iconParent, isGameStart);
                    if (isLoot)
                    {
                        attchObj.GetData(UIMergeItemAttachmentUtil.OBJDATA_VFX_ACTIVE).SetActive(true);
                    }
                    UIMergeItemAttachmentData attchData = UIMergeItemAttachmentUtil.GetByType(finalTierAttchType);
                    // The flag is set to isLoot. For a Star attachment this turns off the flag
                    // that GetOrCreateAttachment has just set to true.
                    SetAnimatiorFlag(itemView, attchData.RelatedAnimatorFlag, isLoot);
                }
                else
                {
                    DestroyAttachment(itemView, finalTierAttchType);
                }
            }
        }

        /// <summary>
        /// Keeps at most one status attachment, the one for the given status. Every other status
        /// type is destroyed, and a status with no entry in the map ends up with none.
        /// </summary>
        private static void InitializeStatus(
            UIMergeBoardView boardView,
            UIMergeBoardItemView itemView,
            MergeItemStatus status,
            bool isGameStart)
        {
            Dictionary<MergeItemStatus, UIMergeItemAttachmentData> statusAttchDatas = UIMergeItemAttachmentUtil.GetAllStatusAttachments();

            // Destroy existing StatusAttachments
            foreach (var kvp in statusAttchDatas)
            {
                if (kvp.Key != status)
                {
                    DestroyAttachment(itemView, kvp.Value.Type);
                }
            }

            UIMergeItemAttachmentData attchData;
            if (statusAttchDatas.TryGetValue(status, out attchData))
            {
                GameObject attchObj = GetOrCreateAttachment(itemView, attchData.Type, itemView.statusParent, isGameStart);
                SpriteSelector spriteSelector = attchObj.GetComponent<SpriteSelector>();
                if (spriteSelector != null)
                {
                    // The sprite variant is picked with the board view's Random rather than
                    // UnityEngine.Random.
                    int randomIdx = boardView.Random.Range(0, spriteSelector.sprites.Length);
                    spriteSelector.SetSpriteIndex(randomIdx);
                }
            }
        }

        /// <summary>
        /// Runs the cooldown bar. If the cooldown has already ended, it only clears CdCoroutine.
        /// For example, with cdUntil 1000, cdSec 60 and server time 970, startTime is 940, nowSec
        /// is 30 and the bar shows 0.5.
        /// </summary>
        private static IEnumerator HandleCdTimer(UIMergeBoardItemView itemView, int cdSec, long cdUtil)
        {
            long nowUtil = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (cdUtil <= nowUtil)
            {
                itemView.CdCoroutine = null;
                yield break;
            }

            MergeItemAttachmentType attachType = MergeItemAttachmentType.CdTimer;
            Slider cdTimer = GetOrCreateAttachment<Slider>(itemView, attachType, itemView.iconParent, false);
            long startTime = cdUtil - cdSec;
            long nowSec = nowUtil - startTime;
            // Progress is recomputed from server time every frame, so frame-rate changes or pauses
            // do not make the bar drift.
            while (nowSec < cdSec)
            {
                float value = (float)nowSec / cdSec;
                cdTimer.value = value;
                yield return null;

                nowUtil = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                nowSec = nowUtil - startTime;
            }

            // When the cooldown ends, the bar is removed, the generator's active VFX is switched
            // back on and the coroutine reference is cleared so RefreshCDTimer sees no running
            // timer.
            DestroyAttachment(itemView, attachType);
            GetAttachment<ObjectData>(itemView, MergeItemAttachmentType.Generator).GetData(UIMergeItemAttachmentUtil.OBJDATA_VFX_ACTIVE).SetActive(true);
            itemView.CdCoroutine = null;
        }

        private static void SpawnMergeParticles(
            UIMergeBoardItemView itemView,
            MergeItem mergeItem,
            MergeSpawnContext spawnContext)
        {
            // No spawn effect plays for items created at initialisation, items with no spawn
            // context, bubbles, or moves between boards.
            if (spawnContext is MergeSpawnContextInitialization || spawnContext == null)
            {
                // CreateItem on game start.
                return;
            }

            if (mergeItem.status == MergeItemStatus.Bubble)
            {
                // Do nothing on Bubble
                return;
            }

            if (spawnContext is MergeSpawnContextBoardToBoard)
            {
                // Not to play VFX if Board.0 <-> Board.1
            }
            else
            {
                // Play VFX at target position.
                itemView.anim.SetTrigger(AnimatorTriggerSpawn);
                // mergeLevel is the item's index in its series plus one, and stays 1 if a template
                // is missing. For example, index 2 gives level 3, a VFX scale of 0.4 + 0.15 = 0.55
                // and 6 emitted particles.
                int mergeLevel = 1;
                MBItemTemplate itemTemplate = MBItemTemplate.GetById(mergeItem.templateId);
                if (itemTemplate != null)
                {
                    MBItemSeriesTemplate seriesTemplate = MBItemSeriesTemplate.GetById(itemTemplate.mbSeriesId);
                    if (seriesTemplate != null)
                    {
                        mergeLevel = seriesTemplate.GetItemIndex(itemTemplate.templateId) + 1;
                    }
                }
                // The particle system comes from the board's shared pool and is reparented under
                // this item's vfxParent without keeping its world position.
                var mergeVfx = itemView.BoardView.mergeVfxPool.Get<ParticleSystem>();
                if (mergeVfx != null)
                {
                    mergeVfx.transform.SetParent(itemView.vfxParent, false);
                    itemView.vfxParent.localScale = Vector3.one * (0.4f + 0.05f * mergeLevel);
                    mergeVfx.Emit(3 + mergeLevel);
                }
            }
        }

        /// <summary>
        /// Returns null both for an empty slot and for a slot that holds an Object that is not a
        /// GameObject.
        /// </summary>
        private static GameObject GetAttachment(UIMergeBoardItemView itemView, MergeItemAttachmentType aType)
        {
            return itemView.ItemAttachments[(int)aType] as GameObject;
        }

        private static T GetAttachment<T>(UIMergeBoardItemView itemView, MergeItemAttachmentType aType) where T : Component
        {
            GameObject attchObj = GetAttachment(itemView, aType);
            if (attchObj == null)
            {
                return null;
            }
            return attchObj.GetComponent<T>();
        }

        /// <summary>
        /// Instantiates only when the slot is empty and the type has a configured prefab. A new
        /// attachment is stored, parented without keeping world position, initialised, has its
        /// animator flag set and triggers the change callback. If no prefab is configured, the slot
        /// stays empty and null is returned.
        /// </summary>
        private static GameObject GetOrCreateAttachment(
            UIMergeBoardItemView itemView,
            MergeItemAttachmentType aType,
            Transform parent,
            bool isGameStart)
        {
            if (itemView.ItemAttachments[(int)aType] == null)
            {
                UIMergeItemAttachmentData attchData = UIMergeItemAttachmentUtil.GetByType(aType);
                var prefab = attchData != null ? attchData.Prefab : null;
                if (prefab != null)
                {
                    GameObject attchObj = prefab.Instantiate();
                    itemView.ItemAttachments[(int)aType] = attchObj;
                    attchObj.transform.SetParent(parent, false);
                    attchObj.GetComponent<UIMergeItemAttachmentView>()?.Initialize(itemView, isGameStart);
                    SetAnimatiorFlag(itemView, attchData.RelatedAnimatorFlag, true);
                    OnAttachmentsChange(itemView);
                }
            }
            return itemView.ItemAttachments[(int)aType] as GameObject;
        }

        /// <summary>
        /// A null flag means the attachment type has no animator flag. After each bool change the
        /// IdleSolver trigger fires so the animator re-evaluates its idle state.
        /// </summary>
        private static void SetAnimatiorFlag(UIMergeBoardItemView itemView, string flag, bool isOn)
        {
            if (flag == null)
            {
                return;
            }
            itemView.anim.SetBool(flag, isOn);
            itemView.anim.SetTrigger(AnimatorTriggerIdleSolver);
        }

        private static T GetOrCreateAttachment<T>(
            UIMergeBoardItemView itemView,
            MergeItemAttachmentType aType,
            Transform parent,
            bool isGameStart) where T : Component
        {
            var attchObj = GetOrCreateAttachment(itemView, aType, parent, isGameStart);
            if (attchObj == null)
            {
                return null;
            }
            return attchObj.GetComponent<T>();
        }

        /// <summary>
        /// Empty slots are ignored. Attachments with a UIMergeItemAttachmentView handle their own
        /// teardown through DestroyRequest, and any other object is destroyed directly. The related
        /// animator flag is then cleared and listeners are notified.
        /// </summary>
        private static void DestroyAttachment(UIMergeBoardItemView itemView, MergeItemAttachmentType aType, bool isUnloading = false)
        {
            Object attachmentObject = itemView.ItemAttachments[(int)aType];
            if (attachmentObject == null)
            {
                return;
            }

            // The Bubble attachment may only be removed while the whole view is unloading. Any
            // other attempt logs an error and throws.
            if (!isUnloading && aType == MergeItemAttachmentType.Bubble)
            {
                string message = "[UIMergeBoardItemViewExt].DestroyAttachment Destroying the Bubble attachment is unsafe." +
                                 "The 'MergeBubble' will not become 'MergeGenItem'. Re-create the item instead.";
                SkyDebug.LogError(message);
                throw new System.Exception(message);
            }

            GameObject go = null;
            if (attachmentObject is Component)
            {
                go = (attachmentObject as Component).gameObject;
            }
            else if (attachmentObject is GameObject)
            {
                go = attachmentObject as GameObject;
            }
            if (go != null)
            {
                var attchView = go.GetComponent<UIMergeItemAttachmentView>();
                if (attchView != null)
                {
                    attchView.DestroyRequest(isUnloading);
                }
                else
                {
                    Object.Destroy(attachmentObject as GameObject);
                }
            }

            UIMergeItemAttachmentData attchData = UIMergeItemAttachmentUtil.GetByType(aType);
            if (attchData != null)
            {
                SetAnimatiorFlag(itemView, attchData.RelatedAnimatorFlag, false);
            }

            OnAttachmentsChange(itemView);
        }

        /// <summary>
        /// Listeners receive the item's UUID rather than the view.
        /// </summary>
        private static void OnAttachmentsChange(UIMergeBoardItemView itemView)
        {
            if (itemView != null)
            {
                itemView.onAttachmentsChanged?.Invoke(itemView.ItemUUID);
            }
        }

        #endregion
    }
}
