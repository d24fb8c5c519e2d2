/*
 * Shows the selected merge item's title, description and info, and holds the context buttons for
 * it. Initialize stores the game, view, board and board view, then hooks the board view's
 * selection event so every selected item uuid reaches OnItemSelect along with the board. The
 * four-per-second update, description refresh, selection and unload all forward to
 * UIMergeItemDescriptionViewExt with the stored game and view.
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
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemDescriptionViewExt holds its logic.
    /// </summary>
    public partial class UIMergeItemDescriptionView : MonoBehaviour
    {
        /// <summary>
        /// Only Initialize sets it, so it stays null until then.
        /// </summary>
        public MergeBoard Board { get; private set; }
        public UIMergeBoardView BoardView { get; private set; }
        /// <summary>
        /// Read-only access to the game and view stored by Initialize. Both are null before it
        /// runs.
        /// </summary>
        public HouseGame Game => game;
        public HouseGameView GameView => gameView;
        public UIMergeItemContextButton[] contextButtons;
        public TMP_Text desciptionText;
        public GameObject itemInfoGroup;
        public UIMergeItemInfo itemInfoList;
        public GameObject itemVisualGroup;
        public TMP_Text titleText;

        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView, MergeBoard board, UIMergeBoardView boardView)
        {
            this.game = game;
            this.gameView = gameView;
            Board = board;
            BoardView = boardView;
            // Each selection arrives as an item uuid. The lambda adds the board given to this call
            // before passing both to OnItemSelect.
            boardView.onItemSelect += itemUuid => OnItemSelect(itemUuid, board);
            // Runs after the fields are stored, so the Ext code can already read Game, GameView,
            // Board and BoardView through this view.
            UIMergeItemDescriptionViewExt.Initialize(game, gameView, this, board);
        }

        public void OnUpdateFourFPS() => UIMergeItemDescriptionViewExt.OnUpdateFourFPS(game, gameView, this);
        public void UpdateDescription(MergeItem item) => UIMergeItemDescriptionViewExt.UpdateDescription(game, gameView, this, item);
        public void OnItemSelect(uint itemUint, MergeBoard board) => UIMergeItemDescriptionViewExt.OnItemSelect(game, gameView, this, itemUint, board);
        public void Unload() => UIMergeItemDescriptionViewExt.Unload(game, gameView, this, Board);
    }
}
