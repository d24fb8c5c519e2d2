/*
 * Keeps a decor's front overlay on the owner decor's sorting layer, at the highest order of the
 * owner's 64-order band, and reapplies this on every update. OnInitialize fills in a missing
 * SortingGroup and owner, and OnUpdate does nothing until both exist.
 */
using Miraren.UI;
using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    public static class HouseDecorFrontOverlayExt
    {
        public static void OnInitialize(HouseDecorFrontOverlay overlay)
        {
            if (overlay.sortingGroup == null)
            {
                overlay.sortingGroup = overlay.GetComponent<SortingGroup>();
            }

            if (overlay.owner == null)
            {
                overlay.owner = overlay.GetComponentInParent<HouseDecorSprite>(true);
            }

            if (overlay.sortingGroup != null)
            {
                overlay.sortingGroup.sortAtRoot = true;
            }
        }

        public static void OnUpdate(HouseDecorFrontOverlay overlay, float deltaTime)
        {
            if (overlay == null
                || overlay.sortingGroup == null)
            {
                return;
            }

            SortingGroup ownerGroup = overlay.owner != null ? overlay.owner.sortingGroup : null;
            if (ownerGroup == null)
            {
                return;
            }

            int ownerOrder = ownerGroup.sortingOrder;
            int band = 64;
            // FloorToInt on the float quotient rounds toward negative infinity. An owner order of
            // 130 gives base 128 and overlay order 191, while -1 gives base -64 and overlay order
            // -1.
            int bandBase = Mathf.FloorToInt(ownerOrder / (float)band) * band;

            overlay.sortingGroup.sortingLayerID = ownerGroup.sortingLayerID;
            overlay.sortingGroup.sortingOrder = bandBase + band - 1;
        }
    }
}
