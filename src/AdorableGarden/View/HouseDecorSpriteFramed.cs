/*
 * A framed decor sprite that adds an animator and a second renderer for a covering image. Showing
 * and clearing the covering and measuring the frame are passed to HouseDecorSpriteFramedExt. It
 * uses the inherited Initialize.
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
    /// HouseDecorSpriteFramed; HouseDecorSpriteFramedExt holds its logic.
    /// </summary>
    public partial class HouseDecorSpriteFramed : HouseDecorSprite
    {
        public Animator anim;
        public SkyAssetSpriteRenderer coveringAssetRndr;

        public void ShowCovering(SkyAssetSprite coveringSprite) => HouseDecorSpriteFramedExt.ShowCovering(this, coveringSprite);
        public void ClearCovering() => HouseDecorSpriteFramedExt.ClearCovering(this);
        /// <summary>
        /// Takes only the sprite, so it needs none of the game state stored by Initialize.
        /// </summary>
        public float GetFrameWorldWidth() => HouseDecorSpriteFramedExt.GetFrameWorldWidth(this);
    }
}
