/*
 * Read-only view helpers for challenges. They count placed decors that meet a challenge's tag
 * requirement, skipping template ids listed among the template's default challenge decors. They
 * also convert the required tag, report a challenge house's status and format a rating with a star
 * sprite.
 */
using Miraren.Localize;
using Miraren.Util;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View {
  public static class ViewChallengeUtil {
    public static void GetRequiredDecorCount(HouseChallengeDef challengeDef, House house, out int usingCount, out int requiredCount) {
      if (challengeDef == null) {
        throw new UnityEngine.UnityException("[ViewChallengeUtil] Null challenge def");
      }

      var challengeHTemplate = HouseTemplate.GetById(challengeDef.houseTemplateId) as ChallengeHTemplate;
      var reqTag = challengeDef.GetRequiredTag();
      // Set before the early return, so a challenge without a required tag reports 0 of 0.
      usingCount = 0;
      if (reqTag == null) {
        requiredCount = 0;
        return;
      }

      requiredCount = (int)reqTag.dropCount;
      if (house != null) {
        // ignore default challenge decors as they are "free" for users to rearrange
        HouseDecorTags requiredTag = HouseViewUtil.StringToHouseDecorTag(reqTag.dropType);
        foreach (var pair in house.decorsInUse) {
          if (pair.Value == null) {
            continue;
          }

          foreach (var inUse in pair.Value) {
            bool isDefaultDecor = true;
            // A decor whose template id matches a default entry's key is skipped, so only decors
            // the player placed count.
            if (challengeHTemplate.defaultChallengeDecors != null) {
              foreach (var defaultDecor in challengeHTemplate.defaultChallengeDecors) {
                if (defaultDecor.key == inUse.templateId) {
                  isDefaultDecor = false;
                  break;
                }
              }
            }

            if (!isDefaultDecor) {
              continue;
            }

            var tag = HouseDecorTemplate.GetById(inUse.templateId).decorTag;
            // Any shared bit counts: a required 0b0100 matches a decor tag of 0b0110.
            if ((tag & requiredTag) != 0) {
              usingCount++;
            }
          }
        }
      }
    }

    public static HouseDecorTags GetRequiredTagType(HouseChallengeDef challengeDef) {
      var tag = challengeDef.GetRequiredTag();
      if (tag == null) {
        return HouseDecorTags.None;
      }

      return HouseViewUtil.StringToHouseDecorTag(tag.dropType);
    }

    public static ChallengeHouseStatus GetChallengeHouseStatus(HouseGame game, string challengeHouseId) {
      var challenge = game.auxChallengeHouseManager.GetChallengeHouse(challengeHouseId);
      // Logs and returns None rather than throwing when the id is unknown.
      if (challenge == null) {
        SkyDebug.LogError("[ViewChallengeUtil].GetChallengeHouseStatus ChallengeHouse not found for [" + challengeHouseId + "]");
        return ChallengeHouseStatus.None;
      }

      return challenge.status;
    }

    public static string GetRatingText(float rating) {
      using var str = StringBuild.Get();

      str.Append("<sprite name=\"Star\" tint=1>");
      // Two decimals, rounded: 4.005 shows two digits after the point, 4.5 shows as "4.50".
      str.Append(rating.ToString("0.00"));

      return str.ToString();
    }
  }
}
