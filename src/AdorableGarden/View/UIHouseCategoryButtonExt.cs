/*
 * Sets the look of a house category button. Locking shows the optional lock panel and hides the
 * label. Selection turns on every selected panel and turns off every not-selected panel, or the
 * reverse, and recolors the label.
 */
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseCategoryButtonExt
    {
        public static void SetIsLocked(UIHouseCategoryButton button, bool isLocked)
        {
            // The lock panel is optional, and the label's visibility is toggled even when the
            // panel is absent.
            if (button.lockPanel != null)
            {
                button.lockPanel.SetActive(isLocked);
            }
            button.text?.gameObject.SetActive(!isLocked);
        }

        public static void SetIsSelected(UIHouseCategoryButton button, bool isSelected)
        {
            for (int ii = 0; ii < button.selectedPanels.Length; ++ii)
            {
                button.selectedPanels[ii].SetActive(isSelected);
            }
            for (int ii = 0; ii < button.notSelectedPanels.Length; ++ii)
            {
                button.notSelectedPanels[ii].SetActive(!isSelected);
            }
            button.text.SetColor(isSelected ? button.selectedTextColor : button.notSelectedTextColor);
        }
    }
}
