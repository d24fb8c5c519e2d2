/*
 * Static entry points that pass a unit view control's lifecycle calls to its handler: initialize,
 * unload, the four-per-second update and clicks. Each one looks up the handler for the control
 * through UnitViewCtrlHandler.GetUnitViewCtrlHandler. If none is found, it logs an error naming
 * the control's runtime type and returns without doing anything else. Otherwise it forwards the
 * same arguments unchanged.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static class UnitViewCtrlExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl control)
        {
            UnitViewCtrlHandler handler = UnitViewCtrlHandler.GetUnitViewCtrlHandler(control);
            // A missing handler is logged and skipped rather than thrown, so one unregistered
            // control type does not stop the other controls.
            if (handler == null)
            {
                SkyDebug.LogError($"[UnitViewCtrlManagerCore].OnInitialize failed to find handler for: {control.GetType()}");
                return;
            }
            handler.OnInitialize(game, gameView, unitView, control);
        }
        public static void OnUnload(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl control)
        {
            UnitViewCtrlHandler handler = UnitViewCtrlHandler.GetUnitViewCtrlHandler(control);
            if (handler == null)
            {
                SkyDebug.LogError($"[UnitViewCtrlManagerCore].OnUnload failed to find handler for: {control.GetType()}");
                return;
            }
            handler.OnUnload(game, gameView, unitView, control);
        }
        /// <summary>
        /// deltaTime is passed through unchanged; this method does no timing of its own.
        /// </summary>
        public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl control, float deltaTime)
        {
            UnitViewCtrlHandler handler = UnitViewCtrlHandler.GetUnitViewCtrlHandler(control);
            if (handler == null)
            {
                SkyDebug.LogError($"[UnitViewCtrlManagerCore].OnUpdateFourFPS failed to find handler for: {control.GetType()}");
                return;
            }
            handler.OnUpdateFourFPS(game, gameView, unitView, control, deltaTime);
        }
        public static void OnUnitClicked(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl control)
        {
            UnitViewCtrlHandler handler = UnitViewCtrlHandler.GetUnitViewCtrlHandler(control);
            if (handler == null)
            {
                SkyDebug.LogError($"[UnitViewCtrlManagerCore].OnUnitClicked failed to find handler for: {control.GetType()}");
                return;
            }
            handler.OnUnitClicked(game, gameView, unitView, control);
        }
    }
}
