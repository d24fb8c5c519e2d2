/*
 * Decides whether a boost's heads-up button is shown: only while the game holds a unit built from
 * that boost's template, meaning GetUnitIdByTemplateId returns a value above zero. Unit enter and
 * exit events for the matching template make the anchor check again. Units of other templates are
 * ignored.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using BoostHudButtonAnchor = Miraren.AdorableGarden.View.BoostHudButtonAnchor;

namespace Miraren.AdorableGarden.View {
  public static class BoostHudButtonAnchorExt {
    
    public static void OnInitialize(GardenGame game, GardenGameView gameView, BoostHudButtonAnchor hudButtonAnchor) {
      hudButtonAnchor.CheckAndUpdateButtonDisplay();
    }

    #region Event Processing

    public static bool IsDisplayButton(GardenGame game, GardenGameView gameView, BoostHudButtonAnchor hudButtonAnchor) {
      string tmplId = GetBoostUnitIdByType(hudButtonAnchor.boostType);
      return game.GetUnitIdByTemplateId(tmplId) > 0;
    }
    
    public static void OnModelEventUnitEntered(
      GardenGame game, GardenGameView gameView, BoostHudButtonAnchor hudButtonAnchor,
      ModelEventUnitEnteredData eventData
    ) {
      string tmplId = GetBoostUnitIdByType(hudButtonAnchor.boostType);
      if (eventData.unit.templateId == tmplId) {
        hudButtonAnchor.CheckAndUpdateButtonDisplay();
      }
    }

    public static void OnModelEventUnitExited(
      GardenGame game, GardenGameView gameView, BoostHudButtonAnchor hudButtonAnchor,
      ModelEventUnitExitedData eventData
    ) {
      string tmplId = GetBoostUnitIdByType(hudButtonAnchor.boostType);
      if (eventData.unit.templateId == tmplId) {
        hudButtonAnchor.CheckAndUpdateButtonDisplay();
      }
    }

    #endregion


    #region Utilities

    /// <summary>
    /// Maps each boost type to the template id its unit uses. An unlisted type returns null, which
    /// matches no unit's template, so the button is never shown for it.
    /// </summary>
    private static string GetBoostUnitIdByType(BoostConfirmDialog.BoostType boostType) {
      switch (boostType) {
        case BoostConfirmDialog.BoostType.HarvestSpd:
          return "HarvestSpdBoostUnitTemplate";
        case BoostConfirmDialog.BoostType.MvSpd:
          return "MvSpdBoostUnitTemplate";
      }
      return null;
    }

    #endregion
  }
}
