/*
 * Shows one filter choice in a dropdown list. Initialize writes a filter node's name,
 * SetIsSelected swaps the text colour and the two backgrounds, and a click reports the cell's
 * Filter to onSelected.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using Miraren.UI;

namespace Miraren.AdorableGarden.View {
  public static class UIHouseDecorFilterDropdownCellExt {

    public static void Initialize(UIHouseDecorFilterDropdownCell cell, object filter) {
      // Any other filter object leaves the text as it was.
      if (filter is HouseDecorFilterNode filterNode) {
        cell.filterText.SetText(filterNode.Name, true);
      }
    }

    public static void SetIsSelected(UIHouseDecorFilterDropdownCell cell, bool isSelected) {
      // Exactly one background is active at a time, depending on the selection flag.
      cell.filterText?.SetColor(isSelected ? cell.selectedTextColor : cell.notSelectedTextColor);
      if (cell.selectedBg != null) {
        cell.selectedBg.SetActive(isSelected);
      }
      if (cell.notSelectedBg != null) {
        cell.notSelectedBg.SetActive(!isSelected);
      }
    }

    public static void OnButtonClick(UIHouseDecorFilterDropdownCell cell) {
      cell.onSelected?.Invoke(cell.Filter);
    }

  }
}
