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
        /// Makes the prefab's overlay under this sub-view, hidden until opened.
        /// </summary>
        public T Create<T>(SkyAssetPrefab prefab) where T : Component
        {
            T overlay = prefab.Instantiate<T>();
            overlay.transform.SetParent(transform, false);
            overlay.gameObject.SetActive(false);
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
        /// Shows the overlay in front of the others (moving it there if it is already open).
        /// </summary>
        public void Open(UIOverlay overlay)
        {
            openedOverlays.Remove(overlay);
            openedOverlays.Add(overlay);
            overlay.IsOpen = true;
            overlay.gameObject.SetActive(true);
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
    }
}
