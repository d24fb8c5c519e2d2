/*
 * Presents a challenge result. Initialize renders the house and challenge info, prepares reward
 * widgets for ratings of 4 or more, builds five star gauges and starts PlayRatingAnim. That
 * coroutine waits until IsCanStartRatingAnim is set and counts the displayed rating up from 0; as
 * the count passes 4 and 5 it starts ShowRewardsByRating to reveal the matching rewards. A screen
 * tap while IsPlayingAnim is true skips to the final rating; otherwise the tap closes the view.
 * The three flags are shared by these methods and cleared by Initialize once the challenge
 * definition loads.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIChallengeResultViewExt
    {
        public static void Initialize(HouseGame game, HouseGameView gameView, UIChallengeResultView resultView, ChallengeHouseResult result)
        {
            var eventDef = HouseChallengeEventDef.GetEventDef(result.eventId);
            var challengeDef = eventDef.GetHouseChallengeDef(result.challengeHouseId);
            if (challengeDef == null)
            {
                // load 실패시
                return;
            }

            // Flags are cleared before any coroutine starts, so a result shown after another does
            // not inherit a skip or ready state.
            resultView.IsCanStartRatingAnim = false;
            resultView.IsPlayingAnim = false;
            resultView.IsSkipAnim = false;
            
            if (result.house != null)
            {
                resultView.houseRender.Render(game, gameView, result.house.houseTemplateId,
                    gameObjectLevel: true, housePreset: result.house);
            }
            resultView.challengeInfo.Initialize(game, gameView, eventDef, challengeDef);

            InitializeRewards(game, gameView, resultView, eventDef, challengeDef, result);

            InitializeRating(resultView, result.normalizedRating);
            // Stopping coroutines first keeps a previous count-up or reward reveal from running
            // against the new result.
            resultView.StopAllCoroutines();
            resultView.StartCoroutine(PlayRatingAnim(resultView, result.normalizedRating));
        }

        public static void OnScreenButtonClick(UIChallengeResultView resultView)
        {
            // A tap during the count-up sets skip, which makes PlayRatingAnim break out and snap
            // to the final rating; setting the ready flag too keeps it from waiting.
            if (resultView.IsPlayingAnim)
            {
                resultView.IsSkipAnim = true;
                resultView.IsCanStartRatingAnim = true;
            }
            else
            {
                resultView.OnCloseButtonClick();
            }
        }

        private static void InitializeRewards(HouseGame game, HouseGameView gameView, UIChallengeResultView resultView,
            HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef, ChallengeHouseResult result)
        {
            // Reward widgets are set up only at 4 stars or more; below that no reward widgets are
            // initialized for this result.
            if (result.normalizedRating >= 4f)
            {
                resultView.rewards.Initialize(game, gameView, eventDef, challengeDef);
                resultView.rewards.SetRating(result.normalizedRating);
            }
        }

        private static void SetDisplayRating(UIChallengeResultView resultView, float rating)
        {
            var strRating = ViewChallengeUtil.GetRatingText(rating);
            resultView.ratingText.SetText(strRating, true);

            for (int i = 0; i < resultView.starRatingPool.inUseCount; i++)
            {
                var singleRatingView = resultView.starRatingPool.GetActiveObject<UIChallengeRatingSingleView>(i);
                // Each star i shows the part of the rating beyond i, clamped to 0..1; e.g. rating
                // 3.4 fills stars 0–2 fully, star 3 to 0.4 and star 4 not at all.
                float fillValue = Mathf.Clamp01(rating - i);
                float oldFillValue = singleRatingView.fill.fillAmount;
                singleRatingView.fill.fillAmount = fillValue;

                // 별 하나가 모두 채워지면 highlight anim 플레이
                if (oldFillValue < 1f && fillValue >= 1f)
                {
                    singleRatingView.anim.SetTrigger("Highlight");
                }
            }
        }
        
        public static void Anim_SetReadyToShowRating(UIChallengeResultView resultView, ChallengeHouseResult result)
        {
            resultView.IsCanStartRatingAnim = true;
        }

        private static void InitializeRating(UIChallengeResultView resultView, float finalRating)
        {
            resultView.starRatingPool.ReleaseAll();
            // Star i gets sprite "Star_Fill{i}" for i from 1 to 5, so pool index 0 uses
            // Star_Fill1.
            for (int i = 1; i <= 5; ++i)
            {
                // mask 때문에 fill 된 부분의 성운이 잘리므로 fillRndr 만 설정
                var singleRatingView = resultView.starRatingPool.Get<UIChallengeRatingSingleView>();
                singleRatingView.fillRndr.SetAndUpdateSprite(
                    new SkyAssetSprite(AssetLoadType.Assetbundle,  "event/challenge/textures.hd",
                        "StarRating", $"Star_Fill{i}"));
            }

            // Fills start at 0 so the count-up grows from empty stars.
            SetDisplayRating(resultView, 0);
        }

        private static IEnumerator PlayRatingAnim(UIChallengeResultView resultView, float finalRating)
        {
            resultView.IsPlayingAnim = true;

            // The tap target and reward panel stay hidden until the start signal, so taps cannot
            // skip or close before the count-up begins.
            resultView.screenButton.gameObject.SetActive(false);
            resultView.rewardPanel.SetActive(false);
            SetDisplayRating(resultView, 0);
            foreach (var rewardObj in resultView.rewards.starRewardPool.GetActiveObjects())
            {
                rewardObj.gameObject.SetActive(false);
            }

            while (!resultView.IsCanStartRatingAnim)
            {
                yield return null;
            }

            resultView.screenButton.gameObject.SetActive(true);

            // The count-up lasts 22/8 = 2.75 seconds and eases from 0 to finalRating with OutQuad,
            // rising fast and then slowing; e.g. at t = 0.5 a final rating of 4 displays 3.
            float duration = 22f / 8f;
            float elapsedTime = 0f;
            float rating = 0f;
            while (elapsedTime <= duration)
            {
                if (resultView.IsSkipAnim)
                {
                    break;
                }

                float t = elapsedTime / duration;
                rating = DOVirtual.EasedValue(0, finalRating, t, Ease.OutQuad);
                SetDisplayRating(resultView, rating);

                // Comparing with the previous DisplayRating starts each threshold's reward reveal
                // once, on the frame it is crossed.
                var oldRating = resultView.DisplayRating;
                resultView.DisplayRating = rating;

                // 4,5점 달성시 리워드 표시 시도
                if (oldRating < 4f && rating >= 4f)
                {
                    resultView.StartCoroutine(ShowRewardsByRating(resultView, 4f));
                }
                if (oldRating < 5f && rating >= 5f)
                {
                    resultView.StartCoroutine(ShowRewardsByRating(resultView, 5f));
                }

                yield return null;
                // Time advances after the yield, so the first frame shows t = 0. The loop can end
                // with t just under 1, or on a skip, leaving the display below the final value.
                elapsedTime += Time.deltaTime;
            }

            var finalDisplayRating = resultView.DisplayRating;
            // The snap completes the display and starts any reward reveal whose threshold the loop
            // never crossed; e.g. a skip at 3.2 with a final rating of 5 starts both the 4- and
            // 5-star reveals here.
            if (finalDisplayRating < finalRating)
            {
                SetDisplayRating(resultView, finalRating);
                resultView.DisplayRating = finalRating;

                // 4,5점 달성시 리워드 표시 시도
                if (finalDisplayRating < 4f && finalRating >= 4f)
                {
                    resultView.StartCoroutine(ShowRewardsByRating(resultView, 4f));
                }
                if (finalDisplayRating < 5f && finalRating >= 5f)
                {
                    resultView.StartCoroutine(ShowRewardsByRating(resultView, 5f));
                }
            }

            resultView.IsPlayingAnim = false;
        }

        private static IEnumerator ShowRewardsByRating(UIChallengeResultView resultView, float rating)
        {
            List<UIChestInfo> rewards = null;
            // Thresholds map to lists: 4 or below picks the four-star rewards, up to 5 picks the
            // five-star rewards, and anything higher picks none.
            if (rating <= 4f)
            {
                rewards = resultView.rewards.FourStarRewards;
            }
            else if (rating <= 5f)
            {
                rewards = resultView.rewards.FiveStarRewards;
            }

            bool isFirstReward = true;
            if (rewards != null && rewards.Count > 0)
            {
                resultView.rewardPanel.SetActive(true);

                foreach (var starReward in rewards)
                {
                    // Each reward appears 0.1 s after the previous one with a sound, and only the
                    // first one spawns a VFX instance. The 4- and 5-star reveals run as separate
                    // coroutines and can overlap.
                    yield return new WaitForSeconds(0.1f);
                    starReward.gameObject.SetActive(true);
                    AudioUtil.PlaySound("SFX_RewardGain_Quick");

                    if (isFirstReward)
                    {
                        resultView.vfxPool.Get();
                        isFirstReward = false;
                    }
                }
            }
        }
    }
}
