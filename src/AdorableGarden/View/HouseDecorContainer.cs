/*
 * A placed decor object in a house view: it carries the decor's id, instance id, sprite, collider
 * and sorting group, raises drag and press events, and sends its setup, sorting and flip work to
 * HouseDecorContainerExt. Initialize must come first, because the overloads of SetSorting and
 * SetFlip without a house view use the view it stores. Raycast sorting values and the interactable
 * flag are kept here and changed only by their own methods.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HouseDecorContainer; HouseDecorContainerExt holds its logic.
    /// </summary>
    public partial class HouseDecorContainer : MonoBehaviour, IHouseObjectView
    {
        public Vector2 WorldSize { get; set; }
        public Animator anim;
        public HouseDecorSprite decorView;
        /// <summary>
        /// A serialized field apart from the InstanceId property. Initialize and GetInstanceId use
        /// only the property, so this field keeps its inspector value.
        /// </summary>
        public long instanceId;
        public bool isFlipped;
        public bool isIgnoreParentSurfaceSizeCheck;
        public bool isMainSpriteInvisible;
        public SortingGroup sortingGroup;
        public SpriteRenderer spriteRndr;
        public Collider2D surfaceColl;
        public string DecorId { get; set; }
        /// <summary>
        /// The drag and press events are created with the component, so listeners can subscribe
        /// before Initialize without a null check.
        /// </summary>
        public UnityEvent<PointerEventData> EventBeginDrag = new UnityEvent<PointerEventData>();
        public UnityEvent<PointerEventData> EventDrag = new UnityEvent<PointerEventData>();
        public UnityEvent<PointerEventData> EventEndDrag = new UnityEvent<PointerEventData>();
        public UnityEvent EventPressed = new UnityEvent();
        public HouseView HouseView { get; set; }
        public long InstanceId { get; set; }
        /// <summary>
        /// Items wider than this surface may still rest on it.
        /// </summary>
        public bool isIgnoreChildSurfaceSizeCheck;
        /// <summary>
        /// Filled by Initialize, not the public HouseView property. The SetSorting and SetFlip
        /// overloads without a view argument read this field.
        /// </summary>
        HouseView houseView;
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, HouseView houseView, string decorTemplateId, long instanceId, bool isFlipped)
        {
            this.game = game;
            this.gameView = gameView;
            this.houseView = houseView;
            InstanceId = instanceId;
            DecorId = decorTemplateId;
            // isFlipped is not written by this method; only the Ext receives it.
            HouseDecorContainerExt.Initialize(game, gameView, houseView, this, decorTemplateId, instanceId, isFlipped);
        }

        public HouseDecorType GetDecorType() => HouseDecorContainerExt.GetDecorType(this);
        public int GetSortingLayerID() => HouseDecorContainerExt.GetSortingLayerID(this);
        public int GetSortingOrder() => HouseDecorContainerExt.GetSortingOrder(this);
        public void SetSorting(HouseView houseView, SkySortLayerType sortLayer, int sortOrder) => HouseDecorContainerExt.SetSorting(houseView, this, sortLayer, sortOrder);

        /// <summary>
        /// The sorting asked for in the house view the container was made in.
        /// </summary>
        public void SetSorting(SkySortLayerType sortLayer, int sortOrder) => HouseDecorContainerExt.SetSorting(houseView, this, sortLayer, sortOrder);
        public void SetFlip(HouseView houseView, bool isFlipped) => HouseDecorContainerExt.SetFlip(houseView, this, isFlipped);

        /// <summary>
        /// The flip in the house view the container was made in.
        /// </summary>
        public void SetFlip(bool isFlipped) => HouseDecorContainerExt.SetFlip(houseView, this, isFlipped);
        public void ResetFlipAndScale(HouseView houseView) => HouseDecorContainerExt.ResetFlipAndScale(houseView, this);

        /// <summary>
        /// Set only through SetRaycastSorting and kept apart from the sorting group, so both read
        /// zero until it is called.
        /// </summary>
        public int RaycastSortingLayerId { get; private set; }
        public int RaycastSortingOrder { get; private set; }
        /// <summary>
        /// Reads true until SetIsInteractable is called, whatever state the colliders start in.
        /// </summary>
        public bool IsInteractable { get; private set; } = true;

        public SortingGroup GetSortingGroup() => sortingGroup;

        public long GetInstanceId() => InstanceId;

        public Animator GetAnimator() => anim;

        public void SetRaycastSorting(int sortingLayerId, int sortingOrder)
        {
            RaycastSortingLayerId = sortingLayerId;
            RaycastSortingOrder = sortingOrder;
        }

        /// <summary>
        /// Turns the decor's colliders, and so its clicks and drags, on or off.
        /// </summary>
        public void SetIsInteractable(bool isInteractable)
        {
            IsInteractable = isInteractable;
            // Passing true also finds colliders on inactive children and on the container itself,
            // so hidden parts keep the new state when shown again. A collider added after this
            // call is not touched.
            foreach (var coll in GetComponentsInChildren<Collider2D>(true))
            {
                coll.enabled = isInteractable;
            }
        }
    }
}
