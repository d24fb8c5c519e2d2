/*
 * Runs the login-reward overlay. On initialize it stores the active login reward id, refreshes the
 * countdown and starts a coroutine that lays out the day cells one at a time, showing a prequel
 * panel when the next day can be claimed. The prequel animation raises anim events:
 * "PrequelFlyStart" flies a transform onto the next unclaimed cell and then marks that cell
 * claimable, and "PrequelDone" hides the panel. A model claim event initialises the claimed cell
 * again, plays the loot gain and then the claimed icon, and finally shows the close button that
 * was hidden while a claim was pending. OnUnload unloads the cells and stops the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using DG.Tweening;
using UnityEngine;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.Template;
using System;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.Util;
using Miraren.UI;
using TMPro;

namespace Miraren.TravellersCafe.View {
public static class LoginRewardOverlayController
{
    public static void OnInitialize(CoreGame game, CoreGameView gameView, LoginRewardOverlay overlay) {
        string loginRewardId = game.GetLoginRewardId();
        overlay.LoginRewardId = loginRewardId;

        // UpdateTimer reads overlay.LoginRewardId, so the id has to be stored first.
        UpdateTimer(game, gameView, overlay);

        overlay.StartCoroutine(HandleInitialize(game, gameView, overlay, loginRewardId));
    }

    public static void OnUpdate(CoreGame game, CoreGameView gameView, LoginRewardOverlay overlay) {
        UpdateTimer(game, gameView, overlay);
    }

    public static void OnUnload(LoginRewardOverlay overlay) {
        foreach(UIAnchor anchorDayView in overlay.anchorDayViews) {
            anchorDayView.Unload();
        }
        // Stopping the coroutines keeps a running layout or claim sequence from going on after the
        // overlay unloads.
        overlay.StopAllCoroutines();
        overlay.LoginRewardId = null;
    }

    public static void OnAnimEvent(CoreGame game, CoreGameView gameView, LoginRewardOverlay overlay, string eventName) {
        switch (eventName) {
            case "PrequelFlyStart": {
                    LoginRewardDayView lockedRewardView = null;
                    // The next day to claim is one past the claimed index, which is 0 when there
                    // is no record. The lookup only happens when that index falls within the
                    // anchors.
                    int rewardIndex = (game.GetLoginReward(overlay.LoginRewardId, false)?.claimedIndex ?? -1) + 1;
                    if (rewardIndex >= 0 && rewardIndex < overlay.anchorDayViews.Length) {
                        lockedRewardView = overlay.anchorDayViews[rewardIndex].GetChild<LoginRewardDayView>();
                        if (lockedRewardView == null) {
                            // This break leaves the switch, so no fly coroutine starts when the
                            // anchor has no day view.
                            break;
                        }
                    }
                    Transform prequelFlyTrans = overlay.prequelFlyTrans;
                    overlay.StartCoroutine(HandlePrequelFlying(game, gameView, prequelFlyTrans, lockedRewardView));
                }
                break;
            case "PrequelDone":
                overlay.prequelPanel.gameObject.SetActive(false);
                break;
        }
    }

    public static void OnModelEventLoginRewardClaimed(
        CoreGame game, CoreGameView gameView, LoginRewardOverlay overlay, ModelEventLoginRewardClaimedData eventData) {
        overlay.StartCoroutine(HandleModelEventLoginRewardClaimed(game, gameView, overlay, eventData));
    }

    private static IEnumerator HandleInitialize(CoreGame game, CoreGameView gameView, LoginRewardOverlay overlay, string loginRewardId) {
        bool isCanClaim = false;

        LoginReward loginReward = game.GetLoginReward(loginRewardId);
        LoginRewardData loginRewardData = LoginRewardData.GetById(loginRewardId);
        // A claim is possible only when the record and the data both exist, a later day remains,
        // and the cooldown has run out. Example: with 7 items and claimedIndex 5, 6 < 7, so day 6
        // can be claimed once the timer reads zero or less; at claimedIndex 6 nothing is left.
        if (loginReward != null && loginRewardData != null &&
            loginReward.claimedIndex + 1 < loginRewardData.items.Length &&
            game.GetLoginRewardSecTillNextClaim(loginRewardId) <= 0) {
            isCanClaim = true;
        }

        // The close button stays hidden while a claim is pending and comes back at the end of
        // HandleModelEventLoginRewardClaimed.
        overlay.closeButtonPanel.SetActive(isCanClaim == false);

        if (isCanClaim) {
            overlay.prequelPanel.SetActive(true);
            LoginRewardItemData loginItemData = loginRewardData.items[loginReward.claimedIndex + 1];
            overlay.prequelText.SetText(loginItemData.name);
        }
        else {
            overlay.prequelPanel.SetActive(false);
        }

        yield return new WaitForSeconds(0.33f);

        int rewardCount = loginRewardData.items.Length;
        // Each reward needs its own anchor. Spare anchors stay empty, but too few anchors stops
        // the layout, and the prequel trigger at the end is then skipped as well.
        if (rewardCount > overlay.anchorDayViews.Length) {
            SkyDebug.LogError("[LoginRewardOverlay].InitializeRewards: Invalid number of day view UIs");
            yield break;
        }

        // Display normal.
        for (int i = 0; i < rewardCount; i++) {
            overlay.anchorDayViews[i].AddOrGetChild<LoginRewardDayView>().Initialize(game, gameView, loginRewardId, i);
            // The claimable cell becomes the last sibling so it draws above its neighbours; every
            // other cell is reset to unit scale.
            if (IsCanClaimReward(game, loginRewardId, i)) {
                overlay.anchorDayViews[i].transform.SetAsLastSibling();
            }
            else {
                overlay.anchorDayViews[i].transform.localScale = Vector3.one;
            }
            // Cells appear one after another, 0.05 s apart.
            yield return new WaitForSeconds(0.05f);
        }

        if (isCanClaim) {   // Display prequel.
            // The prequel animation sends its events to OnAnimEvent, which starts the fly-in.
            overlay.prequelAnim.SetTrigger("Display");
        }
    }

    private static IEnumerator HandlePrequelFlying(CoreGame game, CoreGameView gameView, Transform flyTrans, LoginRewardDayView targetView) {
        float flyTime = 0.55f;
        float elapsedTime = 0;
        Vector2 fromPos = flyTrans.position;
        Vector2 toPos = targetView.dayBgImage.transform.position;

        // X moves linearly while Y eases in with a sine, which gives a curved path; t runs from 0
        // towards 1 over 0.55 s.
        while (elapsedTime < flyTime) {
            float t = elapsedTime / flyTime;
            float posX = DOVirtual.EasedValue(fromPos.x, toPos.x, t, Ease.Linear);
            float posY = DOVirtual.EasedValue(fromPos.y, toPos.y, t, Ease.InSine);
            flyTrans.position = new Vector3(posX, posY, flyTrans.position.z);
            yield return null;
            // Time is added after the yield, so the first frame uses t = 0.
            elapsedTime += Time.deltaTime;
        }

        // The loop ends before t reaches 1, so the position is set exactly on the target here.
        flyTrans.position = targetView.dayBgImage.transform.position;

        // Update the day view.
        LoginRewardDayViewController.SetClaimable(game, gameView, targetView);
    }

    private static IEnumerator HandleModelEventLoginRewardClaimed(
        CoreGame game, CoreGameView gameView, LoginRewardOverlay overlay, ModelEventLoginRewardClaimedData eventData) {
        // Initialising the cell again makes it read the updated record and show as claimed.
        // PrepClaimedAnim then hides the icon so it can be revealed later.
        LoginRewardDayView dayView = overlay.anchorDayViews[eventData.rewardIndex].GetChild<LoginRewardDayView>();
        dayView.Initialize(game, gameView, eventData.loginRewardId, eventData.rewardIndex);
        LoginRewardDayViewController.PrepClaimedAnim(game, gameView, dayView);

        // Play flyup animation.
        LootGainSubView lootGainView = gameView.GetSubView<LootGainSubView>();
        // Fly-up loot gains start without waiting; for any other type the routine runs to the end
        // before the sequence goes on.
        if (lootGainView.IsSupportFlyUpLootGain(eventData.reward.specType)) {
            lootGainView.PlayLootGain(game, gameView, eventData.reward, null, default, true);
        }
        else {
            yield return lootGainView.PlayLootGainRoutine(game, gameView, eventData.reward, null, default, true);
        }
        
        yield return new WaitForSeconds(0.35f);

        LoginRewardDayViewController.PlayClaimedAnim(game, gameView, dayView);

        yield return new WaitForSeconds(0.45f);
        overlay.closeButtonPanel.SetActive(true);
    }

    private static void UpdateTimer(CoreGame game, CoreGameView gameView, LoginRewardOverlay overlay) {
        long claimTimeSec = game.GetLoginRewardSecTillNextClaim(overlay.LoginRewardId);
        // Zero or less means the reward can be claimed now, so the countdown is hidden.
        if (claimTimeSec <= 0) {
            overlay.timerText.gameObject.SetActive(false);
        }
        else {
            overlay.timerText.gameObject.SetActive(true);
            overlay.timerText.SetText(new StringParamLoc(ScriptLocalization.Common.CountDownNext, TimeUtil.GetTimeSpanString(TimeSpan.FromSeconds(claimTimeSec))));
        }
    }

    private static bool IsCanClaimReward(CoreGame game, string loginRewardId, int rewardIndex) {
        LoginReward loginReward = game.GetLoginReward(loginRewardId);
        int claimedIndex = loginReward?.claimedIndex ?? -1;
        bool isCanClaim = false;
        // Only the day right after claimedIndex qualifies, and only once the cooldown is over.
        // With no record, day 0 qualifies.
        if (rewardIndex == claimedIndex + 1 && game.GetLoginRewardSecTillNextClaim(loginRewardId) <= 0) {
            isCanClaim = true;
        }
        return isCanClaim;
    }
}

}
