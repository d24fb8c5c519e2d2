using UnityEngine;

namespace Miraren.UI.MetaUI
{
    public partial class UIOverlayController
    {
        /// <summary>
        /// Opens the overlay of this prefab (made first unless one is already there), under convertTransform when
        /// given; pushPop is how the real prefab is stacked, which a blank one ignores.
        /// </summary>
        public T CreateOrOpenOverlay<T>(SkyAssetPrefab prefab, Transform convertTransform, bool pushPop = false) where T : UIOverlay
        {
            T overlay = CreateOrOpenOverlay<T>(prefab);
            if (convertTransform != null)
            {
                overlay.transform.SetParent(convertTransform, false);
            }
            return overlay;
        }
    }
}
