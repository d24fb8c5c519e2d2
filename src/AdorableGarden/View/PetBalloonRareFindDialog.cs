/*
 * A dialog with a gems button, an ad button and a close button. Initialize stores the garden game
 * and view, then passes the loot amount, gems price and multiplier, ad availability and
 * multiplier, and the three callbacks on to PetBalloonRareFindDialogExt. Button clicks and unload
 * forward there with the stored state.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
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
    /// PetBalloonRareFindDialogExt holds its logic.
    /// </summary>
    public partial class PetBalloonRareFindDialog : UIOverlay
    {
        /// <summary>
        /// As properties these callbacks are not serialized by Unity, so they are assigned at
        /// runtime, not in the inspector.
        /// </summary>
        public Action AdsBtnCallback { get; set; }
        public TMP_Text AdsBtnLabel;
        public UICostButton AdsButton;
        public UIAnchor AnchorResourceList;
        public Action CloseBtnCallback { get; set; }
        public TMP_Text CurrentAmountLabel;
        public Action GemsBtnCallback { get; set; }
        public TMP_Text GemsBtnLabel;
        public UICostButton GemsButton;

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Takes GardenGame and GardenGameView rather than the base types, so only a garden game
        /// can open this dialog.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, IdleNum lootAmount, Action skipBtnCallback, int gemsPrice, int gemsMultiplier, Action gemsBtnCallback, bool isAdBtnAvaliable, int adsMultiplier, Action adsBtnCallback)
        {
            this.game = game;
            this.gameView = gameView;
            PetBalloonRareFindDialogExt.Initialize(game, gameView, this, lootAmount, skipBtnCallback, gemsPrice, gemsMultiplier, gemsBtnCallback, isAdBtnAvaliable, adsMultiplier, adsBtnCallback);
        }

        /// <summary>
        /// Each forward passes the game and view stored by Initialize, which are null before it
        /// runs.
        /// </summary>
        public void OnGemsBtnClick() => PetBalloonRareFindDialogExt.OnGemsBtnClick(game, gameView, this);
        public void OnAdsBtnClick() => PetBalloonRareFindDialogExt.OnAdsBtnClick(game, gameView, this);
        public void OnCloseBtnClick() => PetBalloonRareFindDialogExt.OnCloseBtnClick(game, gameView, this);
        public void OnUnload() => PetBalloonRareFindDialogExt.OnUnload(game, gameView, this);
    }
}
