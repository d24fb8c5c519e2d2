/*
 * Tier badge on a pet info card. It reads its pet from the nearest UIPetInfo, keeps the tier text
 * and two sets of graphics to colour, and forwards initialization and unload to UIPetInfoTierExt.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetInfoTierExt holds its logic.
    /// </summary>
    public class UIPetInfoTier : MonoBehaviour
    {
        /// <summary>
        /// Found on every read, from this object or its parents. It is null when there is no
        /// UIPetInfo above.
        /// </summary>
        public Pet Pet => GetComponentInParent<UIPetInfo>()?.Pet;
        public Graphic[] majorColorGraphics;
        public Graphic[] minorColorGraphics;
        public TMP_Text tierText;

        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetInfoTierExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => UIPetInfoTierExt.OnUnload(game, gameView, this);
    }
}
