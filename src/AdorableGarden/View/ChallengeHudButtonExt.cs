/*
 * Drives a HUD button for the current house challenge event. OnInitialize decides whether the
 * button is visible; when it is shown, it attaches an icon chosen from the gacha tag and refreshes
 * the countdown and alert badges. OnUpdateFourFPS and the house-updated model event re-run that
 * logic, and a click asks the game view to enter edit mode showing the event house. Visibility
 * depends on IsShowChallengeHudBtn, which as written returns false. So OnInitialize deactivates
 * the button, and the per-tick refresh, gated on the button being active, then does nothing unless
 * something else activates it.
 */
using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class ChallengeHudButtonExt
    {
        /// <summary>
        /// Gate for every visibility decision here; returning false makes OnInitialize hide the
        /// button and makes OnUpdateFourFPS take its refresh-only branch.
        /// </summary>
        public static bool IsShowChallengeHudBtn(BaseGame game)
        {
            return false;
        }

        public static void OnInitialize(BaseGame game, BaseGameView gameView, ChallengeHudButton hudButton)
        {
            // Showing attaches an icon child and then refreshes timer and alert, so the first
            // visible frame already has current text; hiding skips all asset loading.
            if (IsShowChallengeHudBtn(game))
            {
                hudButton.gameObject.SetActive(true);

                var iconPrefab = GetIconPrefab();
                // A null prefab means no gacha tag is set, so the icon anchor is left empty rather
                // than loading an asset.
                if (iconPrefab != null)
                {
                    hudButton.anchorIcon.SetPrefab(iconPrefab);
                    hudButton.anchorIcon.AddChild();
                }

                UpdateTimer(game, gameView, hudButton);
                UpdateAlert(game, gameView, hudButton);
            }
            else
            {
                hudButton.gameObject.SetActive(false);
            }
        }

        public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, ChallengeHudButton hudButton)
        {
            // Inactive buttons are skipped, so once OnInitialize has hidden the button this tick
            // costs nothing until something activates it again.
            if (hudButton.gameObject.activeSelf)
            {
                // A true gate re-runs the full initialization, which also adds another icon child;
                // a false gate only refreshes the countdown and alert badges.
                if (IsShowChallengeHudBtn(game))
                {
                    OnInitialize(game, gameView, hudButton);
                }
                else
                {
                    UpdateTimer(game, gameView, hudButton);
                    UpdateAlert(game, gameView, hudButton);
                }
            }
        }

        public static void OnButtonClick(BaseGame game, BaseGameView gameView, ChallengeHudButton hudButton)
        {
            // Both requests go through nullable delegates, so with no subscriber the click has no
            // effect; the edit-mode request is raised before the request to display the event
            // house with isMakeSureLoaded set.
            gameView.ViewEventGameViewStateChangeRequested?.Invoke(
                EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.EditMode));
            gameView.ViewEventSetDisplayHouseType?.Invoke(
                EventDataPool.instance.GetViewEventSetDisplayHouseTypeData(HouseType.Event, isMakeSureLoaded: true));
        }

        public static void OnModelEventAuxChallengeHouseUpdated(BaseGame game, BaseGameView gameView, ChallengeHudButton hudButton, ModelEventAuxChallengeHouseUpdatedData eventData)
        {
            // Any change to the auxiliary challenge house re-runs the full visibility and content
            // setup.
            OnInitialize(game, gameView, hudButton);
        }

        private static SkyAssetPrefab GetIconPrefab()
        {
            // The asset name is built from the tag's text, e.g. a tag printed as Flower gives
            // "ChallengeHudIcon_Flower" under "event/challenge/prefabs"; HouseDecorTags.None
            // yields no icon.
            var gachaTag = ChallengeHouseAISubControllerExt.GetGachaTag();
            if (gachaTag == HouseDecorTags.None)
            {
                return null;
            }

            return new SkyAssetPrefab(AssetLoadType.Assetbundle,
                "event/challenge/prefabs",
                $"ChallengeHudIcon_{gachaTag}");
        }

        static void UpdateAlert(BaseGame game, BaseGameView gameView, ChallengeHudButton hudButton)
        {
            bool showAlert = false;
            bool showAlertSmall = false;

            // Both badges stay off unless the challenge house feature is unlocked and the manager
            // reports ready; the null-conditional treats a missing manager as not ready.
            if (ChallengeHouseAISubControllerExt.IsChallengeHouseUnlocked(game) &&
                game.auxChallengeHouseManager?.isReady == true)
            {
                var eventDef = HouseChallengeEventDef.GetCurActive();
                var challengeDef = eventDef?.GetHouseChallengeDefReadyForEntry();
                string challengeHouseId = challengeDef?.GetChallengeHouseId();
                var challengeHouse = game.auxChallengeHouseManager.GetChallengeHouse(challengeHouseId);
                // Badges apply only when the manager's challenge id matches the active event's id.
                if (game.auxChallengeHouseManager.challengeId == eventDef?.id)
                {
                    // Alerts appear only when no challenge house exists for the entry-ready
                    // challenge or its status is None.
                    if (challengeHouse == null || challengeHouse.status == ChallengeHouseStatus.None)
                    {
                        if (gameView.GetHouseView != null)
                        {
                            var eventHouseView = gameView.GetHouseView(HouseType.Event);
                            // If the displayed event house already uses the entry-ready
                            // challenge's template, the small badge shows; otherwise the full
                            // alert shows. Without a GetHouseView delegate, neither shows.
                            if (challengeDef != null && eventHouseView?.TemplateId == challengeDef.houseTemplateId)
                            {
                                showAlertSmall = true;
                            }
                            else
                            {
                                showAlert = true;
                            }
                        }
                    }
                }
            }

            // Badges are toggled only when their state differs, so the alert animation trigger
            // fires once per change, "Reset" when shown and "Stop" when hidden, instead of every
            // tick.
            if (hudButton.anchorAlert.IsHaveChild != showAlert)
            {
                hudButton.anchorAlert.AddOrRemoveChild(showAlert);
                hudButton.alertAnim.SetTrigger(showAlert ? "Reset" : "Stop");
            }
            if (hudButton.anchorAlertSmall.IsHaveChild != showAlertSmall)
            {
                hudButton.anchorAlertSmall.AddOrRemoveChild(showAlertSmall);
            }
        }

        static void UpdateTimer(BaseGame game, BaseGameView gameView, ChallengeHudButton hudButton)
        {
            var eventDef = HouseChallengeEventDef.GetCurActive();
            if (eventDef == null)
            {
                // 데이터로드 실패시 패스
                return;
            }

            // Remaining seconds are the event end in Unix seconds minus the current server time;
            // e.g. endAt 1000 and server time 940 give 60, while a past end is clamped to 0 so the
            // text never shows negative time.
            long remainTime = eventDef.endAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (remainTime < 0L)
            {
                remainTime = 0L;
            }
            hudButton.timerText.SetText(TimeUtil.GetTimeSpanString(TimeSpan.FromSeconds(remainTime), TimeUtil.TimeSpanFormat.OptimalUnit), isUpdateCache: true);
        }
    }
}
