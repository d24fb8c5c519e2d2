using System.Collections;
using System.Collections.Generic;
using Miraren.UI;
using UnityEngine;

namespace Miraren.View
{
    /// <summary>
    /// The stack of open overlays, the most recently opened in front.
    /// </summary>
    public class OverlaySubView : MonoBehaviour
    {
        readonly List<UIOverlay> openedOverlays = new List<UIOverlay>();

        /// <summary>
        /// Makes the prefab's overlay under this sub-view, active as its prefab is, so that what its Initialize
        /// starts (coroutines waiting to be in front) runs before it opens.
        /// </summary>
        public T Create<T>(SkyAssetPrefab prefab) where T : Component
        {
            T overlay = prefab.Instantiate<T>();
            overlay.transform.SetParent(transform, false);
            return overlay;
        }

        /// <summary>
        /// A hidden copy of an overlay prefab the caller holds.
        /// </summary>
        public T Create<T>(T prefab) where T : Component
        {
            T overlay = Instantiate(prefab, transform);
            overlay.gameObject.SetActive(false);
            return overlay;
        }

        /// <summary>
        /// Shows the overlay in front of the others (moving it there if it is already open), its close button joined.
        /// </summary>
        public void Open(UIOverlay overlay)
        {
            openedOverlays.Remove(overlay);
            openedOverlays.Add(overlay);
            overlay.IsOpen = true;
            overlay.gameObject.SetActive(true);
            overlay.JoinCloseButton();
            overlay.OnOpen();
            GetComponent<OverlayTapToClose>()?.OnOverlayOpened(overlay);
        }

        public void Close(UIOverlay overlay)
        {
            if (openedOverlays.Remove(overlay))
            {
                overlay.IsOpen = false;
                overlay.gameObject.SetActive(false);
                overlay.OnClose();
            }
        }

        /// <summary>
        /// Shows a view above everything under this sub-view, outside the overlay stack (a cross-promo ad, a cutscene
        /// skip button): tap-to-close and the front overlay leave it alone.
        /// </summary>
        public void OpenCritical(Component view)
        {
            view.transform.SetAsLastSibling();
            view.gameObject.SetActive(true);
        }

        public bool IsFrontOverlay(UIOverlay overlay)
        {
            return openedOverlays.Count > 0 && openedOverlays[openedOverlays.Count - 1] == overlay;
        }

        /// <summary>
        /// The open overlay in front of the others; null when none is open.
        /// </summary>
        public UIOverlay GetFrontOverlay()
        {
            return openedOverlays.Count > 0 ? openedOverlays[openedOverlays.Count - 1] : null;
        }

        /// <summary>
        /// The front-most open overlay of this type, or null.
        /// </summary>
        public T GetOpenedOverlay<T>() where T : UIOverlay
        {
            for (int i = openedOverlays.Count - 1; i >= 0; i--)
            {
                if (openedOverlays[i] is T overlay)
                    return overlay;
            }
            return null;
        }

        /// <summary>
        /// Whether any open overlay carries a component of this type.
        /// </summary>
        public bool IsHaveOverlayWithComponent<T>() where T : Component
        {
            return openedOverlays.Exists(overlay => overlay.GetComponent<T>() != null);
        }

        public int GetOpenedOverlayCount()
        {
            return openedOverlays.Count;
        }

        public UIOverlay[] GetAllOpenedOverlays()
        {
            return openedOverlays.ToArray();
        }

        /// <summary>
        /// Closes every open overlay, the front one first, but the popup dialogs (PopupDialogSubView's UIPopupDialog), shown
        /// over everything else until answered; animated is how the real panels leave, which blank ones ignore.
        /// </summary>
        public void CloseAllOverlays(bool animated = true)
        {
            UIOverlay front;
            while ((front = openedOverlays.FindLast(overlay => overlay.name != "UIPopupDialog")) != null)
                Close(front);
        }

        public IEnumerator WaitForAllOverlayClosed()
        {
            while (openedOverlays.Count > 0)
                yield return null;
        }
    }
}
