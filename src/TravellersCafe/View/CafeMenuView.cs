using System.Collections.Generic;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The cafe menu's recipe list, opened from the menu decor.
    /// </summary>
    public partial class CafeMenuView : UIOverlay
    {
        public UIButton closeButton;
        public List<CafeMenuRecipeCellView> recipeCells = new List<CafeMenuRecipeCellView>();

        /// <summary>
        /// The cell of the recipe, brought into view; null when the list has no such recipe.
        /// </summary>
        public CafeMenuRecipeCellView ScrollTo(string recipeId)
        {
            foreach (CafeMenuRecipeCellView cell in recipeCells)
            {
                if (cell != null && cell.recipeId == recipeId)
                {
                    cell.transform.SetAsFirstSibling();
                    return cell;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// One recipe of the menu list; its button opens the recipe's view.
    /// </summary>
    public partial class CafeMenuRecipeCellView : MonoBehaviour
    {
        public string recipeId;
        public UIButton button;
    }
}
