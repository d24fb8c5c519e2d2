using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One behaviour of a crop slot's view; its handler (the type's name plus "Handler") does the
    /// work.
    /// </summary>
    public abstract class CropSlotViewCtrl : MonoBehaviour
    {
        public void OnInitialize(BaseGame game, BaseGameView gameView, CropSlotView cropSlotView) => CropSlotViewCtrlExt.OnInitialize(game, gameView, cropSlotView, this);
        public void OnUnload(BaseGame game, BaseGameView gameView, CropSlotView cropSlotView) => CropSlotViewCtrlExt.OnUnload(game, gameView, cropSlotView, this);
        public void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, CropSlotView cropSlotView, float deltaTime) => CropSlotViewCtrlExt.OnUpdateFourFPS(game, gameView, cropSlotView, this, deltaTime);
    }

    /// <summary>
    /// Plays the harvesting animation while a gardener harvests the slot.
    /// </summary>
    public class CropSlotViewCtrlHarvesting : CropSlotViewCtrl
    {
        public Animator anim;
    }
}
