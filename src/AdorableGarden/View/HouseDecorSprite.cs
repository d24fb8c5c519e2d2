/*
 * The sprite of one decor, with its renderer, sorting group, and flip and visibility flags;
 * HouseDecorSpriteExt does its setup. The container overload of Initialize reads the container's
 * InstanceId property, so the container must be initialized first or the id passed is zero.
 * DecorContainer searches this object and its parents on every read and is null when none is
 * found.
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
    /// HouseDecorSprite; HouseDecorSpriteExt holds its logic.
    /// </summary>
    public partial class HouseDecorSprite : MonoBehaviour
    {
        public bool isFlipped;
        public bool isMainSpriteInvisible;
        public SortingGroup sortingGroup;
        public SpriteRenderer spriteRndr;
        public string DecorId { get; set; }
        /// <summary>
        /// Not assigned by this class; it reads null until other code sets it.
        /// </summary>
        public HouseDecor HouseDecor { get; set; }
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// houseView and instanceId go only to the Ext; the sprite itself stores just the game and
        /// game view.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseView houseView, string decorId, long instanceId)
        {
            this.game = game;
            this.gameView = gameView;
            HouseDecorSpriteExt.Initialize(game, gameView, houseView, this, decorId, instanceId);
        }

        /// <summary>
        /// The sprite of a decor container: it shows the container's decor instance.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseView houseView, HouseDecorContainer decorContainer, string decorId) => Initialize(game, gameView, houseView, decorId, decorContainer.InstanceId);

        public SortingGroup GetSortingGroup() => sortingGroup;

        public SelectableObject selectableObj;

        /// <summary>
        /// The decor container this sprite is drawn in.
        /// </summary>
        public HouseDecorContainer DecorContainer => GetComponentInParent<HouseDecorContainer>();
    }
}
