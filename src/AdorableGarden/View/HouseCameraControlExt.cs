/*
 * Switches the house cameras so that, while the house view is shown, only the camera entries whose
 * category matches the view's current house category render and receive 2D pointer raycasts.
 * Showing the view and the display-category-changed event both go through SetHouse, which walks
 * every camera entry and enables or disables it through SetCameraEnabled. Hiding the view disables
 * every entry. GetCameraByHouseType is a read-only lookup over the same camera list.
 */
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine.EventSystems;

namespace Miraren.AdorableGarden.View
{
    public static class HouseCameraControlExt
    {
        public static void Initialize(HouseGameView gameView, HouseCameraControl camCtrl)
        {
        }

        public static void OnViewDisplayChanged(HouseGameView gameView, HouseCameraControl camCtrl, bool isDisplay)
        {
            if (isDisplay)
            {
                HouseCategory curHouseCategory = gameView.CurHouseCategory;
                SetHouse(gameView, camCtrl, curHouseCategory);
            }
            else
            {
                foreach (HouseCameraControl.CameraData cameraData in camCtrl.cameras)
                {
                    SetCameraEnabled(gameView, camCtrl, cameraData.category, false);
                }
            }
        }

        /// <summary>
        /// Matches on the house type's category only and ignores its index, so every room of one
        /// category gets the same camera. Returns the first matching entry's camera, or null when
        /// no entry matches.
        /// </summary>
        public static UnityEngine.Camera GetCameraByHouseType(HouseGameView gameView, HouseCameraControl camCtrl, HouseType houseType)
        {
            foreach (HouseCameraControl.CameraData cameraData in camCtrl.cameras)
            {
                if (cameraData.category == houseType.category)
                {
                    return cameraData.camera;
                }
            }

            return null;
        }

        public static void OnViewEventHouseDisplayCategoryChanged(HouseGameView gameView, HouseCameraControl camCtrl, ViewEventHouseDisplayCategoryChangedData eventData)
        {
            SetHouse(gameView, camCtrl, eventData.newCategory);
        }

        /// <summary>
        /// Applies to every entry with the given category, not just the first, and skips entries
        /// whose camera is unset.
        /// </summary>
        private static void SetCameraEnabled(HouseGameView gameView, HouseCameraControl camCtrl, HouseCategory category, bool isEnabled)
        {
            foreach (HouseCameraControl.CameraData cameraData in camCtrl.cameras)
            {
                if (cameraData.category == category)
                {
                    if (cameraData.camera != null)
                    {
                        cameraData.camera.enabled = isEnabled;

                        // The Physics2DRaycaster is toggled together with the camera, so a
                        // disabled camera's scene also stops receiving pointer events through the
                        // event system.
                        Physics2DRaycaster physicsCaster = cameraData.camera.GetComponent<Physics2DRaycaster>();
                        if (physicsCaster != null)
                        {
                            physicsCaster.enabled = isEnabled;
                        }
                    }
                }
            }
        }

        private static void SetHouse(HouseGameView gameView, HouseCameraControl camCtrl, HouseCategory houseCategory)
        {
            foreach (HouseCameraControl.CameraData cameraData in camCtrl.cameras)
            {
                // Matching entries are enabled and every other entry is disabled, so no camera of
                // another category stays on after a switch.
                bool isEnabled = cameraData.category == houseCategory;

                SetCameraEnabled(gameView, camCtrl, cameraData.category, isEnabled);
            }
        }
    }
}
