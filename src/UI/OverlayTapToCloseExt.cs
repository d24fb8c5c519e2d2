/*
 * Lets a tap on a catcher object close an overlay when the IsDimTapToClose config check passes.
 * OnOverlayOpened lazily adds one OverlayTapCatcher child under the OverlayTapToClose, locks it
 * briefly and binds its click to the overlay that just opened. A click closes the overlay only
 * after the lock ends, and only while the overlay is open and in front.
 */
using UnityEngine;

namespace Miraren.UI
{
    public static class OverlayTapToCloseExt
    {
        private const float TapInputLockDuration = 0.6f;

        public static void OnOverlayOpened(OverlayTapToClose tapToClose, UIOverlay overlay)
        {
            if (tapToClose == null || overlay == null)
            {
                return;
            }

            if (!Miraren.Util.Config.ConfigUtilExt.IsDimTapToClose())
            {
                return;
            }

            OverlayTapCatcher catcher = EnsureTapCatcher(tapToClose);
            if (catcher == null)
            {
                return;
            }

            // Taps are ignored for 0.6 s of unscaled time after each open: if the overlay opens at
            // 10.0, clicks before 10.6 do nothing. onClicked is replaced on every open, so only
            // the latest overlay is bound.
            catcher.lockedUntilTime = Time.unscaledTime + TapInputLockDuration;
            catcher.onClicked = () => OnTapCatcherClicked(overlay, catcher);
        }

        /// <summary>
        /// The existing catcher is reused, so repeated opens never add extra children.
        /// </summary>
        private static OverlayTapCatcher EnsureTapCatcher(OverlayTapToClose tapToClose)
        {
            if (tapToClose.tapCatcher != null)
            {
                return tapToClose.tapCatcher;
            }

            var tapCatcherObject = new GameObject("TapCatcher");
            var tapCatcher = tapCatcherObject.AddComponent<OverlayTapCatcher>();
            tapCatcherObject.transform.SetParent(tapToClose.transform, false);
            tapToClose.tapCatcher = tapCatcher;
            return tapToClose.tapCatcher;
        }

        private static void OnTapCatcherClicked(UIOverlay overlay, OverlayTapCatcher catcher)
        {
            if (Time.unscaledTime < catcher.lockedUntilTime)
            {
                return;
            }

            if (!overlay.IsOpen)
            {
                return;
            }

            var overlaySubView = MetaManager.MetaView?.GetSubView<Miraren.View.OverlaySubView>();
            if (overlaySubView == null || !overlaySubView.IsFrontOverlay(overlay))
            {
                return;
            }

            overlay.OnCloseButtonClick();
        }
    }
}
