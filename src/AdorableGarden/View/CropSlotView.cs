/*
 * Sends one crop slot's setup, teardown and quarter-second tick to every CropSlotViewCtrl on this
 * object and its children, handing each controller the slot itself.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One slot of a crop set; its controllers (found on the object and its children) follow the
    /// slot's state.
    /// </summary>
    public class CropSlotView : MonoBehaviour
    {
        public string TemplateId;
        public int CropSlotIndex;
        public CropSlotViewCtrl[] Ctrls;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string templateId, int cropSlotIndex)
        {
            this.game = game;
            this.gameView = gameView;
            TemplateId = templateId;
            CropSlotIndex = cropSlotIndex;
            // Passing true includes controllers on inactive objects. The array is taken only here,
            // so controllers added later get no calls until the next Initialize.
            Ctrls = GetComponentsInChildren<CropSlotViewCtrl>(true);
            foreach (CropSlotViewCtrl ctrl in Ctrls)
            {
                ctrl.OnInitialize(game, gameView, this);
            }
        }

        public void Unload()
        {
            foreach (CropSlotViewCtrl ctrl in Ctrls)
            {
                ctrl.OnUnload(game, gameView, this);
            }
        }

        public void OnUpdateFourFPS(float deltaTime)
        {
            foreach (CropSlotViewCtrl ctrl in Ctrls)
            {
                // Each controller receives the same deltaTime, unchanged.
                ctrl.OnUpdateFourFPS(game, gameView, this, deltaTime);
            }
        }
    }
}
