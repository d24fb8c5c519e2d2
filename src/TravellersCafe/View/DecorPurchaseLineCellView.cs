/*
 * A scroller row holding several decor cells, one for each anchor. Initialize fills the anchor at
 * cellIndex, reusing the cell already there or taking one from the pool. It then sets the cell up
 * for the decor, rebinds its button and shows its selection. GetCellView and
 * OnDecorSelectionChanged address cells by the same index, with bounds checks.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using EnhancedUI.EnhancedScroller;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A line of a slot's decor list: one anchor per decor cell, each with its selection highlight; a tapped
    /// decor is reported through onDecorSelected.
    /// </summary>
    public class DecorPurchaseLineCellView : EnhancedScrollerCellView
    {
        public UIAnchor[] anchorCellViews;
        public UnityEngine.GameObject[] selectedPanels;

        public DecorPurchaseView.DecorUpdatedDelegate onDecorSelected;

        public int GetViewCount() => anchorCellViews?.Length ?? 0;

        public void Initialize(CoreGame game, CoreGameView gameView, DecorSlot decorSlot, string decorTemplateId, int cellIndex, UIObjectPool cellViewPool, bool isSelected)
        {
            // cellIndex must lie within 0 to anchorCellViews.Length - 1, since the array is
            // indexed directly.
            UIAnchor anchor = anchorCellViews[cellIndex];
            DecorPurchaseCellView cellView = anchor.GetChild<DecorPurchaseCellView>();
            // A row the scroller reuses keeps its cell under the anchor, so the pool is drawn from
            // only on the first fill.
            if (cellView == null)
            {
                cellView = cellViewPool.Get<DecorPurchaseCellView>();
                anchor.AddChild(cellView.transform);
            }
            cellView.Initialize(game, gameView, decorSlot, DecorData.GetDecorById(decorTemplateId));
            // Clearing first stops a recycled cell from firing both its old decor's selection and
            // its new one's.
            cellView.button?.onClick.RemoveAllListeners();
            // The lambda captures this call's slot and decorTemplateId, and it reads
            // onDecorSelected only when tapped, so a delegate assigned later is still the one
            // called.
            cellView.button?.onClick.AddListener(() => onDecorSelected?.Invoke(decorSlot?.templateId, decorTemplateId));
            OnDecorSelectionChanged(cellIndex, isSelected);
        }

        public DecorPurchaseCellView GetCellView(int cellIndex)
        {
            if (cellIndex < 0 || cellIndex >= GetViewCount())
            {
                return null;
            }
            return anchorCellViews[cellIndex].GetChild<DecorPurchaseCellView>();
        }

        public void OnDecorSelectionChanged(int cellIndex, bool isSelected)
        {
            if (selectedPanels != null && cellIndex >= 0 && cellIndex < selectedPanels.Length)
            {
                selectedPanels[cellIndex].SetActive(isSelected);
            }
        }
    }
}
