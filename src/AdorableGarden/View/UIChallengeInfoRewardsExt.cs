/*
 * Shows the fixed submit reward and the four- and five-star reward chests of a challenge, with
 * both star tiers sharing one pool. Without a rating every star tier is listed. Once SetRating
 * stores a normalized rating, only the tiers that rating reaches are rebuilt. The chest views
 * created for each tier are tracked in FourStarRewards and FiveStarRewards.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Localize;
using Miraren.UI;
using Miraren.Util;


namespace Miraren.AdorableGarden.View
{

  public static class UIChallengeInfoRewardsExt
  {

    public static void OnInitialize(
      HouseGame game, HouseGameView gameView,
      UIChallengeInfoRewards info)
    {
      info.completeReward?.Initialize(game, gameView,
        info.ChallengeDef.rewardSubmit);

      InitializeStarRewards(game, gameView, info);
    }

    public static void SetRating(
      HouseGame game, HouseGameView gameView,
      UIChallengeInfoRewards info, float normalizedRating)
    {
      info.RatingNormalized = normalizedRating;
      InitializeStarRewards(game, gameView, info, normalizedRating);
    }

    /// <summary>
    /// Initialize star and rewards
    /// </summary>
    private static void InitializeStarRewards(
      HouseGame game, HouseGameView gameView,
      UIChallengeInfoRewards info, float normalizedRating = -1f)
    {
      // Clearing the pool and both lists together keeps the tier lists matching the chests
      // currently in use.
      if (info.starRewardPool == null) return;
      info.starRewardPool.ReleaseAll();
      info.FourStarRewards?.Clear();
      info.FiveStarRewards?.Clear();

      // 4 star
      if ((normalizedRating < 0) || (normalizedRating >= 4))
      {
        // The default of -1 shows both tiers; a rating of 4.3 shows four-star chests only, and 5
        // or more shows both, with the four-star entries first.
        if (info.ChallengeDef.rewardFourStar != null)
        {
          var rating = 4;
          foreach (var loot in info.ChallengeDef.rewardFourStar)
          {
            var createdInfo = info.starRewardPool.Get<UIChestInfo>();
            createdInfo.Initialize(game, gameView, loot);

            // Set text
            var statusText = createdInfo.GetComponent<UIText>();
            // Each chest gets a label with its tier rating, written through the UIText component
            // on the chest view.
            var ratingText = ViewChallengeUtil.GetRatingText(rating);
            statusText.text.SetText(ratingText);

            // The lists are created lazily, so a list stays null until the first chest of its tier
            // is added.
            info.FourStarRewards ??= new List<UIChestInfo>();
            info.FourStarRewards.Add(createdInfo);
          }
        }
      }

      // 5 star
      if ((normalizedRating < 0) || (normalizedRating >= 5))
      {
        if (info.ChallengeDef.rewardFiveStar != null)
        {
          var rating = 5;
          foreach (var loot in info.ChallengeDef.rewardFiveStar)
          {
            var createdInfo = info.starRewardPool.Get<UIChestInfo>();
            createdInfo.Initialize(game, gameView, loot);

            // Set text
            var statusText = createdInfo.GetComponent<UIText>();
            var ratingText = ViewChallengeUtil.GetRatingText(rating);
            statusText.text.SetText(ratingText);

            info.FiveStarRewards ??= new List<UIChestInfo>();
            info.FiveStarRewards.Add(createdInfo);
          }
        }
      }
    }
  }
}
