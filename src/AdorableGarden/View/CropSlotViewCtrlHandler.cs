/*
 * Base class for crop slot controller handlers, with a static, reflection-based registry. A
 * handler is found by name: the controller type's short name plus "Handler", in this namespace.
 * One instance is created per controller type and shared by every controller of that type, so
 * handlers should keep no per-slot state. The virtual hooks do nothing by default. Initialisation
 * replays the slot's current state through OnCropSlotStateChanged so subclasses only need that one
 * hook.
 */
using Miraren.AdorableGarden.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View {

    public abstract class CropSlotViewCtrlHandler {

        #region Members

        /// <summary>
        /// Holds an entry only for lookups that succeeded. A failed lookup is retried, and logged
        /// again, on every call.
        /// </summary>
        private static Dictionary<Type, CropSlotViewCtrlHandler> typeToInstance = new Dictionary<Type, CropSlotViewCtrlHandler>();

        #endregion

        #region Public / Interface

        public static CropSlotViewCtrlHandler GetCropSlotViewCtrlHandler(CropSlotViewCtrl ctrl) {
            System.Type controlType = ctrl.GetType();
            if (!typeToInstance.ContainsKey(controlType)) {
                // For example, a CropSlotViewCtrlHarvesting controller resolves to
                // "Miraren.AdorableGarden.View.CropSlotViewCtrlHarvestingHandler". Type.GetType
                // with a name that is not assembly-qualified searches only the calling assembly
                // and the core library.
                string typeName = "Miraren.AdorableGarden.View." + controlType.Name + "Handler";
                var handlerType = System.Type.GetType(typeName);
                if (handlerType == null) {
                    SkyDebug.LogError(typeName + " must be defined in the logic project");
                    return null;
                }

                // Activator.CreateInstance needs a public parameterless constructor on the handler
                // type.
                CropSlotViewCtrlHandler handler = Activator.CreateInstance(handlerType) as CropSlotViewCtrlHandler;
                typeToInstance.Add(controlType, handler);
            }
            return typeToInstance[controlType];
        }

        public virtual void OnInitialize(CoreGame game, CoreGameView gameView, CropSlotView cropSlotView, CropSlotViewCtrl ctrl) {
            CropSlot cropSlot = game.cropManager.GetCropSetById(cropSlotView.TemplateId).GetCropSlot(cropSlotView.CropSlotIndex);
            if (cropSlot != null) {
                // The current state is passed as newState with a null oldState, so a handler
                // treats the first display like a transition from nothing. It runs as a coroutine
                // on the game view.
                gameView.StartCoroutine(OnCropSlotStateChanged(game, gameView, cropSlotView, ctrl, null, cropSlot.cropSlotState));
            }
        }

        public virtual void OnUnload(CoreGame game, CoreGameView gameView, CropSlotView cropSlotView, CropSlotViewCtrl ctrl) {
        }

        public virtual void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, CropSlotView cropSlotView, CropSlotViewCtrl ctrl, float deltaTime) {
        }

        public virtual void OnCropSlotViewClicked(CoreGame game, CoreGameView gameView, CropSlotView cropSlotView, CropSlotViewCtrl ctrl) {
        }

        /// <summary>
        /// Returns an IEnumerator so handlers can spread a transition over frames. The default
        /// finishes at once.
        /// </summary>
        public virtual IEnumerator OnCropSlotStateChanged(CoreGame game, CoreGameView gameView, CropSlotView cropSlotView, CropSlotViewCtrl ctrl, CropSlotState oldState, CropSlotState newState) {
            yield break;
        }

        #endregion

    }

}
