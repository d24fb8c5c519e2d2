/*
 * Icon for one decor template, with sprite, thumbnail and type-icon renderers and separate maximum
 * sizes for floor, item and wall decor. UIHouseDecorInfoIconExt sets it up from the template id.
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
    /// UIHouseDecorInfoIcon; UIHouseDecorInfoIconExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorInfoIcon : MonoBehaviour
    {
        public float floorMaxSize;
        public float itemMaxSize;
        public float wallMaxSize;
        public UISpritePivot spritePivot;
        public bool showTypeOnlyOnWallOrFloor;
        public SkyAssetSpriteRenderer spriteRndr;
        public SkyAssetSpriteRenderer thumbnailRndr;
        public GameObject typeIconPanel;
        public SkyAssetSpriteRenderer typeIconRndr;
        public string DecorTemplateId { get; set; }
        /// <summary>
        /// Only the view is kept; the game is used during OnInitialize and is not stored.
        /// </summary>
        BaseGameView gameView;
        public void OnInitialize(BaseGame game, BaseGameView gameView, string decorTemplateId)
        {
            this.gameView = gameView;
            DecorTemplateId = decorTemplateId;
            UIHouseDecorInfoIconExt.OnInitialize(game, gameView, this, decorTemplateId);
        }

        /// <summary>
        /// The template is looked up again on every call from DecorTemplateId, which OnInitialize
        /// sets; before that call, the lookup uses a null id.
        /// </summary>
        public HouseDecorTemplate GetHouseDecorTemplate() => HouseDecorTemplate.GetById(DecorTemplateId);
    }
}
