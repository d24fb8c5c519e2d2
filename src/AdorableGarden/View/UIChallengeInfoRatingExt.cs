using DG.Tweening;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
  /// <summary>
  /// Static handlers for the star rating display and its rolling fill animation.
  /// </summary>
  public static class UIChallengeInfoRatingExt
  {

    public static void OnInitialize(HouseGame game, HouseGameView gameView,
      UIChallengeInfoRating info)
    {
      info.DisplayRating = 0;
      info.IsSkipAnim = false;

      // Find the rating from the challenge house
      var challengeHouse =
        game.auxChallengeHouseManager.GetChallengeHouse(info.ChallengeDef
          .GetChallengeHouseId());
      if (challengeHouse != null)
      {
        SetNormalizedRating(info, challengeHouse.normalizedRating);
      }
    }

    /// <summary>
    /// With playAnimOnInitialize set, the stars start empty and PlayAnimation fills them later.
    /// </summary>
    public static void SetNormalizedRating(UIChallengeInfoRating info, float normalizedRating)
    {
      info.NormalizedRating = normalizedRating;
      InitializeRating(info, info.NormalizedRating, info.playAnimOnInitialize);
    }

    /// <summary>
    /// Play the star anim and rolling star value
    /// </summary>
    /// <param name="info"></param>
    public static void PlayAnimation(UIChallengeInfoRating info)
    {
      // Stops any earlier run first, so two animations never write DisplayRating at once.
      info.StopAllCoroutines();
      info.StartCoroutine(PlayRatingAnim(info, info.NormalizedRating));
    }

    /// <summary>
    /// Attempt to skip animation
    /// </summary>
    /// <param name="info"></param>
    public static void SkipAnimation(UIChallengeInfoRating info)
    {
      info.IsSkipAnim = true;
    }

    /// <summary>
    /// Initialize the rating display
    /// </summary>
    /// <param name="finalRating"></param>
    /// <param name="playHighlightAnim">Play highlight on unlit star before adding lit?</param>
    private static void InitializeRating(UIChallengeInfoRating info, float finalRating, bool playHighlightAnim)
    {
      // Create the rating stars (for the first time)
      if (info.starRatingPool != null)
      {
        info.starRatingPool.ReleaseAll();
        // Builds exactly five stars, each with its own fill sprite Star_Fill1 to Star_Fill5.
        for (var i = 1; i <= 5; ++i)
        {
          info.starRatingPool.Get<UIChallengeRatingSingleView>()
            .fillRndr.SetAndUpdateSprite(
              new SkyAssetSprite(AssetLoadType.Addressable,
                "event/challenge/textures.hd", "StarRating", $"Star_Fill{i}")
            );
        }
      }

      if (playHighlightAnim)
      {
        SetDisplayRating(info, 0, playHighlightAnim);
      }
      else
      {
        SetDisplayRating(info, finalRating, playHighlightAnim);
      }
    }

    private static void SetDisplayRating(UIChallengeInfoRating info, float rating, bool playHighlightAnim)
    {
      info.DisplayRating = rating;

      if (info.ratingText != null)
      {
        info.ratingText.SetText(ViewChallengeUtil.GetRatingText(rating));
      }

      // Star rating
      if (info.starRatingPool != null)
      {
        for (var i = 0; i < info.starRatingPool.inUseCount; ++i)
        {
          var singleView = info.starRatingPool
            .GetActiveObject<UIChallengeRatingSingleView>(i);
          // Each star takes the part of the rating above its index. For rating 2.4, stars 0 and 1
          // are full, star 2 is 0.4 and stars 3 and 4 are empty.
          var fillAmount = Mathf.Clamp01(rating - i);
          var prevFillAmount = singleView.fill.fillAmount;
          singleView.fill.fillAmount = fillAmount;

          // Highlights a star only at the moment it turns full, never on a star that was already
          // full.
          if (playHighlightAnim && (prevFillAmount < 1) && (fillAmount >= 1))
          {
            singleView.anim.SetTrigger("Highlight");
          }
        }
      }
    }

    /// <summary>
    /// Animate rating
    /// </summary>
    /// <param name="info"></param>
    /// <param name="finalRating"></param>
    private static IEnumerator PlayRatingAnim(UIChallengeInfoRating info, float finalRating)
    {
      info.IsPlayingAnim = true;

      SetDisplayRating(info, 0, true);
      var duration = info.animDuration;
      var elapsedTime = 0f;
      var curRating = 0f;

      // Eases from 0 to the final rating over animDuration, one step per frame.
      while (elapsedTime <= duration)
      {
        if (info.IsSkipAnim)
        {
          // Skip anim loop
          break;
        }

        curRating = DOVirtual.EasedValue(0, finalRating, elapsedTime / duration, Ease.OutQuint);

        var prevRating = info.DisplayRating;
        SetDisplayRating(info, curRating, true);

        // Fires when the frame crosses a whole star. For example, previous 1.6 and current 2.1
        // give floor 1 below floor 2, so star 2 is reported.
        if (Mathf.FloorToInt(curRating) > Mathf.FloorToInt(prevRating))
        {
          // Completed single star anim
          info.onAnimStarCompleted?.Invoke(Mathf.FloorToInt(curRating));
        }

        yield return null;
        elapsedTime += Time.deltaTime;
      }

      // After a skip, or when the last eased frame stops short, snap to the final rating so the
      // display always ends exact.
      var finishedRating = info.DisplayRating;
      if (finishedRating < finalRating)
      {
        SetDisplayRating(info, finalRating, true);
        if (Mathf.FloorToInt(finalRating) > Mathf.FloorToInt(finishedRating))
        {
          // Completed single star anim
          info.onAnimStarCompleted?.Invoke(Mathf.FloorToInt(finalRating));
        }
      }

      info.IsPlayingAnim = false;
    }
  }
}
