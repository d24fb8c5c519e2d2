/*
 * Sets the look of one day cell in the login-reward calendar and moves it between its claim
 * states. OnInitialize works out from the stored claim index whether the day is claimed, picks the
 * claimed or unclaimed sprite and colour, hides the claim UI and turns the Animator off.
 * SetClaimable switches the cell to its claimable look and turns the Animator back on.
 * PrepClaimedAnim hides the claimed icon so that PlayClaimedAnim can show and animate it. A
 * claim-button click does not claim directly but raises a view event with the stored reward id and
 * index.
 */
using I2.Loc;
using DG.Tweening;
using UnityEngine;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.Util;
using Miraren.UI;

namespace Miraren.TravellersCafe.View {
public static class LoginRewardDayViewController
{
    public static void OnInitialize(CoreGame game, CoreGameView gameView, LoginRewardDayView view, string loginRewardId, int rewardIndex) {
        view.LoginRewardId = loginRewardId;
        view.RewardIndex = rewardIndex;
        LoginRewardItemData itemData = LoginRewardData.GetById(loginRewardId).items[rewardIndex];
        LoginReward loginReward = game.GetLoginReward(loginRewardId);
        // A day is claimed once the claimed index has reached it. With no LoginReward record the
        // index falls back to -1, so no day is claimed. Example: claimedIndex 2 marks days 0 to 2
        // as claimed and leaves day 3 unclaimed.
        bool isClaimed = (loginReward?.claimedIndex ?? -1) >= rewardIndex;

        // The Animator stays off until SetClaimable turns it on, so initialising a cell again also
        // stops its claimable animation.
        view.GetComponent<Animator>().enabled = false;

        view.uiChest.SetChest(game, gameView, itemData.reward);
        view.claimedIcon.SetActive(isClaimed);
        view.dayText.gameObject.SetActive(!isClaimed);
        view.dayText.SetText(itemData.name);
        // The claim panel and button always start hidden here; only SetClaimable shows them.
        view.claimablePanel.SetActive(false);
        view.claimButton.gameObject.SetActive(false);

        if (isClaimed) {
            view.bgRenderer.SetAndUpdateSprite(view.claimedBgSprite);
            view.dayBgImage.color = view.claimedDayBgColor;
        }
        else {
            view.bgRenderer.SetAndUpdateSprite(view.unclaimedBgSprite);
            view.dayBgImage.color = view.unclaimedDayBgColor;
        }
    }

    /// <summary>
    /// Overrides the unclaimed look that OnInitialize set; the overlay calls this once the prequel
    /// fly-in reaches the cell.
    /// </summary>
    public static void SetClaimable(CoreGame game, CoreGameView gameView, LoginRewardDayView view) {
        view.GetComponent<Animator>().enabled = true;
        view.claimablePanel.SetActive(true);
        view.claimButton.gameObject.SetActive(true);
        view.bgRenderer.SetAndUpdateSprite(view.claimableBgSprite);
        view.dayBgImage.color = view.claimableDayBgColor;
    }

    public static void PrepClaimedAnim(CoreGame game, CoreGameView gameView, LoginRewardDayView view) {
        view.claimedIcon.SetActive(false);
    }

    public static void PlayClaimedAnim(CoreGame game, CoreGameView gameView, LoginRewardDayView view) {
        view.claimedIcon.SetActive(true);
        view.claimedIcon.GetComponent<AnimSimple>().Play();
    }

    /// <summary>
    /// The id and index stored in OnInitialize are what go into the pooled event data.
    /// </summary>
    public static void OnClaimButtonClick(CoreGame game, CoreGameView gameView, LoginRewardDayView view) {
        gameView.ViewEventLoginRewardClaimRequested?.Invoke(
            EventDataPool.instance.GetViewEventLoginRewardClaimRequestedData(view.LoginRewardId, view.RewardIndex));
    }
}

}
