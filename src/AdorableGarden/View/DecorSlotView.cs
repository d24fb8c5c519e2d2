/*
 * Places a decor sprite in one yard slot and can show a preview decor in place of the real one.
 * Initialize hands the slot id and the placement settings to DecorSlotViewExt. Sprite changes,
 * facing, preview requests and unloading also go to the Ext code, which gets this view and can
 * read or write its public state.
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
    /// DecorSlotView; DecorSlotViewExt holds its logic.
    /// </summary>
    public partial class DecorSlotView : MonoBehaviour
    {
        public UIAnchor anchorDecorSprite;
        /// <summary>
        /// Unlike the other views here, Initialize does not set this id; the Ext setup receives it
        /// as a parameter.
        /// </summary>
        public string DecorSlotId { get; set; }
        /// <summary>
        /// This class never writes DecorSprite, DisplayDecorId or IsPreviewing itself; they hold
        /// whatever the Ext methods or other callers put there.
        /// </summary>
        public DecorSprite DecorSprite { get; set; }
        public string DisplayDecorId { get; set; }
        public bool IsPreviewing { get; set; }
        YardGame game;
        YardGameView gameView;
        public void Initialize(YardGame game, YardGameView gameView, string decorSlotId, PlacementSettings placementSettings)
        {
            this.game = game;
            this.gameView = gameView;
            DecorSlotViewExt.Initialize(game, gameView, this, decorSlotId, placementSettings);
        }

        public void OnUnload() => DecorSlotViewExt.OnUnload(game, gameView, this);
        public void SetSprite(SkyAssetPrefab spritePrefab) => DecorSlotViewExt.SetSprite(game, gameView, this, spritePrefab);
        /// <summary>
        /// The bool picks the direction: true faces the sprite right.
        /// </summary>
        public void SetOrientation(bool isFacingRight) => DecorSlotViewExt.SetOrientation(game, gameView, this, isFacingRight);
        public void OnViewEventDecorPreviewRequested(ViewEventDecorPreviewRequestedData eventData) => DecorSlotViewExt.OnViewEventDecorPreviewRequested(game, gameView, this, eventData);
    }
}
