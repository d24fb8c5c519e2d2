/*
 * A view attached to a board item's view. It holds prefabs for effects on appearing and on going
 * away, and a tween choice for each moment. Initialize keeps the item view and passes it to
 * UIMergeItemAttachmentViewExt along with the game-start flag. Removal comes through
 * DestroyRequest or OnDestroyRequested, and unloading through OnUnload, each forwarding to that
 * extension.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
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
    /// UIMergeItemAttachmentViewExt holds its logic.
    /// </summary>
    public class UIMergeItemAttachmentView : MonoBehaviour
    {
        /// <summary>
        /// None is the enum's zero value, so a field left unset in the inspector selects no tween.
        /// </summary>
        public enum Tweens
        {
            None,
            Heartbeat,
            SizeDownSizeUp,
            Shake,
            SizeUpFade,
        }
        public SkyAssetPrefab DestroyVFX;
        public SkyAssetPrefab SpawnVFX;
        public Tween tween;
        public Tweens tweenOnDestroy;
        public Tweens tweenOnInit;

        HouseGame game;
        HouseGameView gameView;

        public UIMergeBoardItemView ItemView { get; private set; }

        /// <summary>
        /// ItemView is set before the extension runs, so the attachment already reports its owner
        /// during setup.
        /// </summary>
        public void Initialize(UIMergeBoardItemView itemView, bool isGameStart)
        {
            ItemView = itemView;
            UIMergeItemAttachmentViewExt.OnInitialize(this, itemView, isGameStart);
        }

        /// <summary>
        /// The item view asks the attachment to go; an unloading board skips the destroy effects.
        /// </summary>
        public void DestroyRequest(bool isUnloading) => OnDestroyRequested(ItemView, !isUnloading);
        public void OnDestroyRequested(UIMergeBoardItemView itemView, bool isItemDestroying) => UIMergeItemAttachmentViewExt.OnDestroyRequested(this, itemView, isItemDestroying);
        /// <summary>
        /// Uses the item view passed in rather than the stored ItemView.
        /// </summary>
        public void OnUnload(UIMergeBoardItemView itemVIew) => UIMergeItemAttachmentViewExt.OnUnload(game, gameView, this, itemVIew);
    }
}
