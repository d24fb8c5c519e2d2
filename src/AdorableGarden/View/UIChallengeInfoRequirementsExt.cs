/*
 * Lists the decor tags a challenge requires and shows a requirement line with counts. Only
 * requirement entries of the decor tag spec type whose drop type parses as a HouseDecorTags value
 * become tag views; the others are skipped. The status line is rebuilt on initialize and on each
 * refresh from the player's current challenge-category house.
 */
using LootSpec = Miraren.AdorableGarden.Loot.SpecType;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using I2.Loc;
using Miraren.Localize;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{

  public static class UIChallengeInfoRequirementsExt
  {

    public static void OnInitialize(
      HouseGame game, HouseGameView gameView, 
      UIChallengeInfoRequirements info)
    {
      // Initialize required tag
      info.requireDecorPool.ReleaseAll();
      foreach (var lootResult in info.ChallengeDef.hDecorReq)
      {
        if (lootResult.specType == LootSpec.DecorTag &&
            EnumUtil.TryParseEnum<HouseDecorTags>(lootResult.dropType, out var tag))
        {
          info.requireDecorPool.Get<UIHouseDecorTag>().Initialize(tag);
        }
      }

      UpdateRequirementStatus(game, gameView, info);
    }

    public static void OnRefresh(
      HouseGame game, HouseGameView gameView, 
      UIChallengeInfoRequirements info)
    {
      UpdateRequirementStatus(game, gameView, info);
    }

    /// <summary>
    /// Update the display of requirement status
    /// </summary>
    /// <param name="game"></param>
    /// <param name="gameView"></param>
    /// <param name="info"></param>
    private static void UpdateRequirementStatus(HouseGame game, HouseGameView gameView, UIChallengeInfoRequirements info)
    {
      // Without a text target the house and count lookup is skipped entirely.
      if (info.requireText == null) return;

      var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
      var house = game.houseManager.GetHouse(houseType);
      ViewChallengeUtil.GetRequiredDecorCount(info.ChallengeDef, house, out var haveDecorCount,
        out var reqDecorCount);

      // The pooled builder is disposed when the method returns, after ToString has copied the text
      // out.
      using var sbWrapper = StringBuild.Get();
      sbWrapper.Append(ScriptLocalization.Challenge.TagReq);
      sbWrapper.Append(" ");

      // The have-over-required form, such as 2 of 3, appears only when the current house uses this
      // challenge's template; otherwise only the required count is shown.
      if (house?.houseTemplateId == info.ChallengeDef?.houseTemplateId)
      {
        // Current house
        sbWrapper.AppendFormat("({0})",
          new StringParamLoc(ScriptLocalization.Common.CountOverCount, haveDecorCount, reqDecorCount));
      }
      else
      {
        // Not current house
        sbWrapper.AppendFormat("({0})", reqDecorCount);
      }

      info.requireText.SetText(sbWrapper.ToString());
    }
  }

}
