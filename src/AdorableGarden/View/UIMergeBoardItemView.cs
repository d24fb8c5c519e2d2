/*
 * Shows one item on a merge board. Initialize records the owning board view and the model item's
 * uuid, then lets UIMergeBoardItemViewExt build the rest from the item and its spawn context.
 * Every other method passes straight through to that extension with this view. They cover press
 * and drag input, cooldown display, order-complete marking, flying to a screen position,
 * attachments and teardown. The public Action fields are hooks for the owner of the view. ItemUUID
 * is the uint that ties the view to its model item.
 */
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeBoardItemViewExt holds its logic.
    /// </summary>
    public partial class UIMergeBoardItemView : MonoBehaviour
    {
        /// <summary>
        /// Set only in Initialize. Unload forwards it, so calling Unload on a view that was never
        /// initialized passes null.
        /// </summary>
        public UIMergeBoardView BoardView { get; set; }
        public Coroutine CdCoroutine;
        public bool IsCompleteOrder { get; set; }
        public bool IsDragging { get; set; }
        public UnityEngine.Object[] ItemAttachments { get; set; }
        public uint ItemUUID { get; set; }
        public UIAnchor anchorIconOverride;
        public Animator anim;
        public Button button;
        public CanvasGroup canvasGroup;
        public GameObject[] completePanels;
        public Transform hintLookAt;
        public Transform iconParent;
        public SkyAssetSpriteRenderer iconRndr;
        public Action<uint> onAttachmentsChanged;
        public Action<PointerEventData> onBeginDrag;
        public Action<PointerEventData> onDrag;
        public Action<PointerEventData> onEndDrag;
        public Action onPress;
        public Action onRelease;
        public Transform selectParent;
        public Transform statusParent;
        public Transform vfxParent;

        /// <summary>
        /// BoardView and ItemUUID are set before the extension runs, so they can already be read on
        /// this view during its setup.
        /// </summary>
        public void Initialize(UIMergeBoardView boardView, MergeItem mergeItem, MergeSpawnContext spawnContext)
        {
            BoardView = boardView;
            ItemUUID = mergeItem.uuid;
            UIMergeBoardItemViewExt.Initialize(boardView, this, mergeItem, spawnContext);
        }

        public void RequestDestroy(string context) => UIMergeBoardItemViewExt.RequestDestroy(this, context);
        public void UnloadAttachments() => UIMergeBoardItemViewExt.UnloadAttachments(this);
        /// <summary>
        /// Unlike the other pass-throughs, this one supplies the stored BoardView instead of taking
        /// a board as an argument.
        /// </summary>
        public void Unload() => UIMergeBoardItemViewExt.Unload(BoardView, this);
        public void RefreshCDTimer(MergeItem mergeItem) => UIMergeBoardItemViewExt.RefreshCDTimer(this, mergeItem);
        public void SetIsCompleteOrder(bool isCompleteOrder) => UIMergeBoardItemViewExt.SetIsCompleteOrder(this, isCompleteOrder);
        /// <summary>
        /// The target is a function rather than a fixed point, so it can be evaluated again while
        /// the flight runs. doneCallback may be left as null.
        /// </summary>
        public IEnumerator FlyTo(Vector3 fromScreenPos, System.Func<Vector2> toScreenPosFunc, System.Action doneCallback = null) => UIMergeBoardItemViewExt.FlyTo(this, fromScreenPos, toScreenPosFunc, doneCallback);
        /// <summary>
        /// Unlike Initialize, this wrapper sets neither BoardView nor ItemUUID; it returns whatever
        /// the extension returns for the template id.
        /// </summary>
        public UIMergeBoardItemView InitializeDummyView(string itemTemplateId) => UIMergeBoardItemViewExt.InitializeDummyView(this, itemTemplateId);
        public void OnButtonPress() => UIMergeBoardItemViewExt.OnButtonPress(this);
        public void OnButtonRelease() => UIMergeBoardItemViewExt.OnButtonRelease(this);
        public void OnBeginDrag(PointerEventData eventData) => UIMergeBoardItemViewExt.OnBeginDrag(this, eventData);
        public void OnDrag(PointerEventData eventData) => UIMergeBoardItemViewExt.OnDrag(this, eventData);
        public void OnEndDrag(PointerEventData eventData) => UIMergeBoardItemViewExt.OnEndDrag(this, eventData);
        /// <summary>
        /// Takes no pointer event, unlike OnEndDrag, so a drag can be ended without one.
        /// </summary>
        public void ForceEndDrag() => UIMergeBoardItemViewExt.ForceEndDrag(this);
        public void OnPickUp() => UIMergeBoardItemViewExt.OnPickUp(this);
        public void OnPlacedDown() => UIMergeBoardItemViewExt.OnPlacedDown(this);
        /// <summary>
        /// Both the old and the new status are passed, so the extension sees the transition and not
        /// only the end state.
        /// </summary>
        public void OnStatusChanged(MergeItemStatus oldStatus, MergeItemStatus newStatus) => UIMergeBoardItemViewExt.OnStatusChanged(this, oldStatus, newStatus);
    }
}
