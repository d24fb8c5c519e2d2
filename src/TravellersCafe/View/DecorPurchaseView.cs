/*
 * Shows a decor slot's choices in an EnhancedScroller. Its rows are DecorPurchaseLineCellView
 * lines made from linePrefab, and the cells come from cellViewPool. Initialize stores the game and
 * view, then OnInitialize gives the slot and the preselected decor to DecorPurchaseViewController.
 * Every other member forwards to that controller with this view, including the scroller delegate
 * methods. DecorSlotData, DecorSlot, SelectedDecorData and DecorTemplateIds are settable state
 * kept on the view. Only GetCellViewSize is answered here.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The decor choices of a slot: a list of the decors the player may see, the selected one's details, and
    /// use/in-use/buy buttons; a decor put to use is reported through onDecorUpdated.
    /// </summary>
    public partial class DecorPurchaseView : UIOverlay, IEnhancedScrollerDelegate
    {
        /// <summary>
        /// Takes the slot id and the chosen decor id. DecorPurchaseLineCellView.onDecorSelected has
        /// this same type, so OnDecorSelected fits a line's taps.
        /// </summary>
        public delegate void DecorUpdatedDelegate(string decorSlotId, string selectedDecorId);

        public EnhancedScroller scroller;
        public DecorPurchaseLineCellView linePrefab;
        public UIObjectPool cellViewPool;
        public DecorInfo decorInfo;
        public UIButton useButton;
        public GameObject inUseButton;
        public UIButton buyButton;
        public UIObjectPool uiCostPool;

        public DecorUpdatedDelegate onDecorUpdated;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public DecorSlotData DecorSlotData { get; set; }
        public DecorSlot DecorSlot { get; set; }
        public DecorData SelectedDecorData { get; set; }
        /// <summary>
        /// The decors listed, in list order.
        /// </summary>
        public List<string> DecorTemplateIds { get; set; }

        public void Initialize(CoreGame game, CoreGameView gameView, DecorSlot decorSlot, string selectedDecorId)
        {
            Game = game;
            GameView = gameView;
            OnInitialize(decorSlot, selectedDecorId);
        }

        public void OnInitialize(DecorSlot decorSlot, string selectedDecorId) => DecorPurchaseViewController.OnInitialize(Game, GameView, this, decorSlot, selectedDecorId);
        public string GetSelectedDecorId() => DecorPurchaseViewController.GetSelectedDecorId(Game, GameView, this);
        public DecorPurchaseCellView ScrollTo(string decorId) => DecorPurchaseViewController.ScrollTo(Game, GameView, this, decorId);
        public void SelectDecor(string decorId) => DecorPurchaseViewController.SelectDecor(Game, GameView, this, decorId);
        public void OnDecorSelected(string decorSlotId, string selectedDecorId) => DecorPurchaseViewController.OnDecorSelected(Game, GameView, this, decorSlotId, selectedDecorId);
        public void OnUseButtonClick() => DecorPurchaseViewController.OnUseButtonClick(Game, GameView, this);
        public void OnBuyButtonClick() => DecorPurchaseViewController.OnBuyButtonClick(Game, GameView, this);
        /// <summary>
        /// GetNumberOfCells and GetCellView implement IEnhancedScrollerDelegate and are called by
        /// the scroller. They pass on the Game and GameView from Initialize, which are null before
        /// it.
        /// </summary>
        public int GetNumberOfCells(EnhancedScroller scroller) => DecorPurchaseViewController.GetNumberOfCells(Game, GameView, this, scroller);
        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) => DecorPurchaseViewController.GetCellView(Game, GameView, this, scroller, dataIndex, cellIndex);
        public bool IsLoaded() => DecorPurchaseViewController.IsLoaded(Game, GameView, this);
        public void OnModelEventDecorUnlocked(ModelEventDecorUnlockedData eventData) => DecorPurchaseViewController.OnModelEventDecorUnlocked(Game, GameView, this, eventData);

        /// <summary>
        /// The height is read from the prefab's RectTransform, not from an instance, so every row
        /// gets one fixed size. A line prefab 120 units high gives 120 for every dataIndex.
        /// </summary>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => linePrefab.GetComponent<RectTransform>().rect.height;
    }
}
