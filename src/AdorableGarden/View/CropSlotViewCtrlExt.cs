/*
 * Forwards the lifecycle calls of a crop slot view controller to the handler object that matches
 * the controller's runtime type. Each entry point looks the handler up, logs an error and stops if
 * there is none, and otherwise passes the game and view on, cast to their Core types. The casts
 * use `as`, so a game or view of any other type reaches the handler as null.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AssetBundle;

namespace Miraren.AdorableGarden.View {

    public static class CropSlotViewCtrlExt {

        #region Initialize / Unload

        public static void OnInitialize(BaseGame game, BaseGameView gameView, CropSlotView cropSlotView, CropSlotViewCtrl control) {
            // The lookup is cached per controller type after the first success, so repeated calls
            // cost one dictionary hit.
            CropSlotViewCtrlHandler cropSlotViewCtrlHandler = CropSlotViewCtrlHandler.GetCropSlotViewCtrlHandler(control);
            if (cropSlotViewCtrlHandler == null) {
                SkyDebug.LogError("[CropSlotViewCtrlManagerCore].OnInitialize failed to find handler for: " + control.GetType());
                return;
            }

            cropSlotViewCtrlHandler.OnInitialize(game as CoreGame, gameView as CoreGameView, cropSlotView, control);
        }

        public static void OnUnload(BaseGame game, BaseGameView gameView, CropSlotView cropSlotView, CropSlotViewCtrl control) {
            CropSlotViewCtrlHandler cropSlotViewCtrlHandler = CropSlotViewCtrlHandler.GetCropSlotViewCtrlHandler(control);
            if (cropSlotViewCtrlHandler == null) {
                SkyDebug.LogError("[CropSlotViewCtrlManagerCore].OnUnload failed to find handler for: " + control.GetType());
                return;
            }

            cropSlotViewCtrlHandler.OnUnload(game as CoreGame, gameView as CoreGameView, cropSlotView, control);
        }

        #endregion

        #region Update

        /// <summary>
        /// deltaTime is handed through untouched. This entry point does no timing of its own.
        /// </summary>
        public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, CropSlotView cropSlotView, CropSlotViewCtrl control, float deltaTime) {
            CropSlotViewCtrlHandler cropSlotViewCtrlHandler = CropSlotViewCtrlHandler.GetCropSlotViewCtrlHandler(control);
            if (cropSlotViewCtrlHandler == null) {
                SkyDebug.LogError("[CropSlotViewCtrlManagerCore].OnUpdateFourFPS failed to find handler for: " + control.GetType());
                return;
            }

            cropSlotViewCtrlHandler.OnUpdateFourFPS(game as CoreGame, gameView as CoreGameView, cropSlotView, control, deltaTime);
        }

        #endregion

        #region Events

        #endregion

    }

}
