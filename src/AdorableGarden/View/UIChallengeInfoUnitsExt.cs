/*
 * Shows at most one unit: the house template's tag unit at the challenge's tagIndex, taken from a
 * cleared pool, and nothing when that id is null or empty.
 */
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{

  public static class UIChallengeInfoUnitsExt
  {

    public static void OnInitialize(
      HouseGame game, HouseGameView gameView, 
      UIChallengeInfoUnits info)
    {
      // Get template
      ChallengeHTemplate template = info.GetHouseTemplate();

      // Create single unit
      info.unitPool.ReleaseAll();

      var tagUnitId = template.tagUnitIds[info.ChallengeDef.tagIndex];
      if (!string.IsNullOrEmpty(tagUnitId))
      {
        info.unitPool.Get<UIUnitInfo>().Initialize(game, gameView, tagUnitId);
      }
    }
  }

}
