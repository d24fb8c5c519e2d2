using DG.Tweening;
using EnhancedUI.EnhancedScroller;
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
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// OutfitPetCellExt holds its logic.
    /// </summary>
    public class OutfitPetCell : EnhancedScrollerCellView
    {
        public string TemplateId { get; set; }
        public UIUnitInfo equippedAvatarIcon;
        public GameObject equippedPanel;
        public UIPetInfo petInfo;

        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            OutfitPetCellExt.OnInitialize(game, gameView, this);
        }

        public void Refresh(string petId) => OutfitPetCellExt.Refresh(game, gameView, this, petId);
    }
}
