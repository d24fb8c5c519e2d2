/*
 * Shows an overlay while input is locked for a short window. It then waits for the overlay to
 * close, or hides it after a timeout, and puts back the input-lock state the caller had on entry.
 * It is a coroutine, so the caller must run it with StartCoroutine. The lock is released after
 * lockInputTime and taken again only if it was held on entry. doneCallback runs last.
 */
using System;
using System.Collections;
using UnityEngine;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.View
{
    public static class CutsceneViewUtil
    {
        public static IEnumerator OpenOverlay(SkyAssetPrefab overlayPrefab, float initialDelay = 0.2f, float lockInputTime = 1.2f, float maxWaitTimeToHide = 2f, Action doneCallback = null)
        {
            // The entry state is recorded because EndInputLock below releases the lock whether or
            // not this method took it.
            bool isOriginalInputLocked = TutorialSubViewController.IsInputLocked();

            TutorialSubViewController.StartInputLock();

            UIOverlay overlay = UIOverlayController.instance.CreateOverlay<UIOverlay>(overlayPrefab, (Transform)null, true, null);

            yield return new WaitForSeconds(initialDelay);

            overlay.Open();

            yield return new WaitForSeconds(lockInputTime);

            TutorialSubViewController.EndInputLock();

            // The timeout uses real time, unlike the scaled WaitForSeconds delays above. With the
            // default 2, waiting stops two real seconds after input is unlocked.
            float maxWaitTillTime = UnityEngine.Time.realtimeSinceStartup + maxWaitTimeToHide;

            while (overlay.isOpen && UnityEngine.Time.realtimeSinceStartup < maxWaitTillTime)
            {
                yield return null;
            }

            if (overlay.isOpen)
            {
                // this means we have waited maximum allowable seconds so we just force the overlay to close

                Animator anim = overlay.GetComponent<Animator>();

                // The Hide trigger is preferred so the overlay closes through its animation. Close
                // is the fallback when the Animator is missing or lacks that trigger.
                if (anim != null && anim.HasParameter("Hide", AnimatorControllerParameterType.Trigger))
                {
                    anim.SetTrigger("Hide");
                }
                else
                {
                    overlay.Close();
                }
            }

            if (isOriginalInputLocked)
            {
                TutorialSubViewController.StartInputLock();
            }

            if (doneCallback != null)
            {
                doneCallback();
            }
        }
    }
}
