/*
 * A confirm dialog for finishing a house. Initialize stores the game, view and confirm callback
 * and then lets HouseCompleteConfirmDialogExt set the dialog up. Both button clicks pass the
 * stored game and view on to that Ext.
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
    /// HouseCompleteConfirmDialog; HouseCompleteConfirmDialogExt holds its logic.
    /// </summary>
    public partial class HouseCompleteConfirmDialog : UIOverlay
    {
        public Animator dialogAnim;
        public UIUnitInfo unitInfo;
        public Action OnConfirm { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, System.Action onConfirm)
        {
            this.game = game;
            this.gameView = gameView;
            // The callback is kept on OnConfirm as well as passed to the Ext, and its public
            // setter lets other code replace it after Initialize.
            OnConfirm = onConfirm;
            HouseCompleteConfirmDialogExt.Initialize(game, gameView, this, onConfirm);
        }

        public void OnConfirmButtonClick() => HouseCompleteConfirmDialogExt.OnConfirmButtonClick(game, gameView, this);
        public void OnCancelButtonClick() => HouseCompleteConfirmDialogExt.OnCancelButtonClick(game, gameView, this);
    }
}
