/*
 * Pet picture on a pet info card. It finds its pet through the nearest UIPetInfo and forwards
 * initialization, unload, world-sprite setup and unit-sprite lookup to UIPetInfoIconExt.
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
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetInfoIconExt holds its logic.
    /// </summary>
    public class UIPetInfoIcon : MonoBehaviour
    {
        /// <summary>
        /// How the pet is drawn: DEFAULT animates it, ADOPT and STATIC show it still.
        /// </summary>
        public enum Pose
        {
            DEFAULT,
            ADOPT,
            STATIC,
        }

        /// <summary>
        /// Looked up on every read, from this object or its ancestors. With no UIPetInfo above,
        /// both Pet and TemplateId come back null.
        /// </summary>
        public Pet Pet => GetComponentInParent<UIPetInfo>()?.Pet;
        public string TemplateId => Pet?.templateId;
        public RenderToUITargetAnchor anchorIcon;
        public UIAnchor anchorSprite;
        public SkyAssetSpriteRenderer iconRndr;
        public Pose pose;
        public SkyAssetSpriteRenderer rndrAcc;
        public SkyAssetSpriteRenderer rndrBody;
        public SkyAssetSpriteRenderer rndrVfx;

        /// <summary>
        /// Only OnInitialize sets these. OnUnload and InitializeWorldSprite pass them on as they
        /// are, which is null before OnInitialize has run.
        /// </summary>
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetInfoIconExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => UIPetInfoIconExt.OnUnload(game, gameView, this);
        public void InitializeWorldSprite() => UIPetInfoIconExt.InitializeWorldSprite(game, gameView, this);
        /// <summary>
        /// Takes no game or gameView, only this icon.
        /// </summary>
        public UnitSprite GetUnitSprite() => UIPetInfoIconExt.GetUnitSprite(this);
    }
}
