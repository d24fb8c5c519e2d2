/*
 * Decides when to ask the player to rate the game and records the outcome in PlayerPrefs.
 * OnPerformTargetAction adds to a stored action count. IsReady compares that count with a
 * threshold that rises with each ask, and asks are counted per bundle version. ExecuteInternal
 * opens the rating dialog unless the player has already rated. It then waits on the static state
 * set by the accept or reject handler; those handlers record the ask, reset the action count and,
 * on accept, open the store link.
 */
using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.BundleVersion;
using UnityEngine;


namespace Miraren.MetaPopup
{
	public static class MetaPopupRateUsBaseExt {

        /// <summary>
        /// Written by the dialog callbacks and polled by ExecuteInternalMirarenRateUs to know when
        /// the dialog was answered.
        /// </summary>
        static short state = 0; // okay = 1, reject = -1, no response = 0
        /// <summary>
        /// Thresholds are indexed by the number of asks this version: 100 actions before the first
        /// ask, 200 before the second, and so on. The array length also caps asks at five per
        /// version.
        /// </summary>
        static int[] targetActions = new int[5] { 100, 200, 400, 700, 1000 };

        public static void OnPerformTargetAction(int actionValue)
        {
            int numActions = GetNumActions();
            // Adds actionValue to the stored total, so one call can count as many actions.
            PlayerPrefs.SetInt("TC_RATE_US_ACTIONS", numActions + actionValue);
            SkyDebug.Log($"[MetaPopupRateUsBase].OnPerformTargetAction has {GetNumActions()} Performed");
        }

        public static bool IsReady(MetaPopupRateUsBase metaPopup, dbPlayerData dbPlayerData)
        {
            if (metaPopup == null)
            {
                SkyDebug.Log("[MetaPopupRateUsBaseExt] IsReady: metaPopup is null");
                return false;
            }

            if (dbPlayerData == null)
            {
                SkyDebug.Log("[MetaPopupRateUsBaseExt] IsReady: dbPlayerData is null");
                return false;
            }

            if (dbPlayerData.playerDataManager == null)
            {
                SkyDebug.Log("[MetaPopupRateUsBaseExt] IsReady: dbPlayerData.playerDataManager is null");
                return false;
            }
            var isCorrectTime =
                metaPopup.executingCoroutine == null
                && !GetIsRated()
                && dbPlayerData.playerDataManager.IsBasicTutorialDone();

            var numTimesAsked = GetNumTimesAsked();
            // For example, after the fourth ask the target is 1000 actions; after the fifth, 5 is
            // not below 5, so IsReady stays false until the bundle version changes.
            var hasOutNumOfASks = isCorrectTime && numTimesAsked < targetActions.Length;

            var numPerformedActions = GetNumActions();
            var numActionsTarget = GetTargetActions(metaPopup);
            var hasReachedTargetActions = !(numPerformedActions < numActionsTarget);
            var result = hasOutNumOfASks && hasReachedTargetActions;
            return result;
        }

        public static bool GetIsRated()
        {
            return PlayerPrefs.GetInt("TC_RATE_US_RATED", 0) > 0;
        }

        public static int GetNumActions()
        {
            return PlayerPrefs.GetInt("TC_RATE_US_ACTIONS", 0);
        }

        public static int GetNumTimesAsked()
        {
            // A stored version different from the current bundle version means no asks yet in this
            // version.
            if (PlayerPrefs.GetString("TC_RATE_US_VER") != MetaManager.instance.GetSubManager<BundleVersionSubManager>().GetBundleVersion())
            {
                return 0;
            }
            return PlayerPrefs.GetInt("TC_RATE_US_ASKED");
        }

        public static int GetTargetActions(MetaPopupRateUsBase metaPopup)
        {
            var numTimesAsked = GetNumTimesAsked();
            // Clamping keeps the index inside the five thresholds.
            numTimesAsked = Mathf.Clamp(numTimesAsked, 0, targetActions.Length - 1);
            return targetActions[numTimesAsked];
        }

        public static IEnumerator ShowMadeByMirarenPopup()
        {
            // The popup shows only before the first ask of this version, and only if the player
            // has not rated.
            if (GetNumTimesAsked() >= 1 || GetIsRated())
                yield break;

            bool isShowingMsg = true;
            PopupMessageManager.instance.PopupMessage(
                ((StringParamLoc)(ScriptLocalization.Rating.Title)),
                ((StringParamLoc)(ScriptLocalization.Rating.Des)),
                ((StringParamLoc)(ScriptLocalization.Word.Ok)),
                null,
                false,
                null,
                null,
                null,
                null,
                closedCallbackCancel: () =>
                {
                    isShowingMsg = false;
                });

            while (isShowingMsg)
            {
                yield return null;
            }
        }

        public static IEnumerator ExecuteInternal(MetaPopupRateUsBase metaPopup, System.Action doneCallback)
        {
            // When the player has already rated, doneCallback runs at once and nothing is shown.
            if (!GetIsRated())
            {
                yield return ExecuteInternalMirarenRateUs(metaPopup, doneCallback);
            }
            else
            {
                doneCallback();
                yield break;
            }
        }

        /// <summary>
        /// Shows the popup, then the native prompt. Its result callback records the ask the same
        /// way OnShowedRateUsDialog does, but never sets the rated flag.
        /// </summary>
        static IEnumerator ExecuteInternalNative(MetaPopupRateUsBase metaPopup, System.Action doneCallback)
        {
            yield return ShowMadeByMirarenPopup();
            yield return metaPopup.ExecuteNative((result) =>
                {
                    SkyDebug.Log("[MetaPopupRateUsBase].ExecuteNative Result: " + result);
                    var numTimesAsked = GetNumTimesAsked();
                    PlayerPrefs.SetString("TC_RATE_US_VER", MetaManager.instance.GetSubManager<BundleVersionSubManager>().GetBundleVersion());
                    PlayerPrefs.SetInt("TC_RATE_US_ACTIONS", 0);
                    PlayerPrefs.SetInt("TC_RATE_US_ASKED", numTimesAsked + 1);
                    doneCallback?.Invoke();
                });
        }

        /// <summary>
        /// Polls state each frame; only OnAccept or OnReject, by setting it nonzero, let
        /// doneCallback run.
        /// </summary>
        public static IEnumerator ExecuteInternalMirarenRateUs(MetaPopupRateUsBase metaPopup, System.Action doneCallback)
        {
            var rateUsDialogPrefab = MonoBehaviourSingleton<ABTestManager>.instance.GetData().rateUsDialogPrefab;
            var overlay = UIOverlayController.instance.CreateOrOpenOverlay<UIOverlayDialog>(rateUsDialogPrefab);
            // The dialog has no close: it ends only by the answer waited for below.
            overlay.CloseButton.gameObject.SetActive(false);
            state = 0;

            // Removing before adding keeps one handler per event when the same overlay dialog is
            // opened again.
            overlay.dialog.onDialogAccepted.RemoveListener(OnAccept);
            overlay.dialog.onDialogAccepted.AddListener(OnAccept);

            overlay.dialog.onDialogRejected.RemoveListener(OnReject);
            overlay.dialog.onDialogRejected.AddListener(OnReject);

            while (state == 0)
            {
                yield return null;
            }

            doneCallback();
        }

        private static void OnAccept(UIDialog dialog)
        {
            state = 1;
            OnShowedRateUsDialog(true);
            // Any platform other than Android gets an iOS link, picked by whether this is a China
            // build.
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL(MonoBehaviourSingleton<ABTestManager>.instance.GetData().rateLinkAndroid);
            }
            else
            {
                if (BundleVersionSubManager.IsChinaBuild())
                {
                    Application.OpenURL(MonoBehaviourSingleton<ABTestManager>.instance.GetData().rateLinkiOSChina);
                }
                else
                {
                    Application.OpenURL(MonoBehaviourSingleton<ABTestManager>.instance.GetData().rateLinkiOS);
                }
            }
        }

        private static void OnReject(UIDialog dialog)
        {
            state = -1;
            OnShowedRateUsDialog(false);
        }

        private static void OnShowedRateUsDialog(bool isRated)
        {
            // The ask count is read before the version is saved, so a new version restarts from 0
            // and this ask is its first.
            var numTimesAsked = GetNumTimesAsked();
            PlayerPrefs.SetString("TC_RATE_US_VER", MetaManager.instance.GetSubManager<BundleVersionSubManager>().GetBundleVersion());
            // With the count reset, the next ask needs its full threshold counted again from zero.
            PlayerPrefs.SetInt("TC_RATE_US_ACTIONS", 0);

            PlayerPrefs.SetInt("TC_RATE_US_ASKED", numTimesAsked + 1);

            if (isRated)
            {
                // Once this flag is set, GetIsRated stays true, which blocks IsReady and makes
                // ExecuteInternal finish at once.
                PlayerPrefs.SetInt("TC_RATE_US_RATED", 1);
            }
        }
    }
}
