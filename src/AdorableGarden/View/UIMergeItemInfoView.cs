/*
 * An overlay that details one item template. It has a large item slot, bottom text, an info list
 * and three object pools for rows of items. Initialize stores the game and view, then passes the
 * template to UIMergeItemInfoViewExt.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.AI;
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
    /// UIMergeItemInfoViewExt holds its logic.
    /// </summary>
    public class UIMergeItemInfoView : UIOverlay
    {
        /// <summary>
        /// Settable from outside. Initialize takes a template rather than an item and does not set
        /// it.
        /// </summary>
        public MergeItem Item { get; set; }
        public UIMergeItemInfoItemView bigItemView;
        public TMP_Text bottomText;
        public UIMergeItemInfo itemInfoList;
        public UIObjectPool itemsBottom;
        public UIObjectPool itemsNextLvl;
        public UIObjectPool itemsSeries;
        public GameObject nextLvlGroup;

        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView, MBItemTemplate itemTemplate)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemInfoViewExt.OnInitialize(game, gameView, this, itemTemplate);
        }

    }
}
