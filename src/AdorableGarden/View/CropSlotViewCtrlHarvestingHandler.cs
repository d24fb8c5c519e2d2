/*
 * Switches the "IsHarvesting" animator flag on the harvesting controller as a crop slot's state
 * changes. The old state is turned off first and the new one on afterwards, so harvesting to
 * harvesting leaves the flag true. The first call from initialisation passes a null old state, so
 * it only sets the flag for the new state.
 */
using Miraren.AdorableGarden.Model;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View {

    public class CropSlotViewCtrlHarvestingHandler : CropSlotViewCtrlHandler {

        #region Public / Interface

        public override IEnumerator OnCropSlotStateChanged(CoreGame game, CoreGameView gameView, CropSlotView unitView, CropSlotViewCtrl ctrl, CropSlotState oldState, CropSlotState newState) {
            CropSlotViewCtrlHarvesting harvestingCtrl = ctrl as CropSlotViewCtrlHarvesting;
            // Any controller other than the harvesting one is ignored.
            if (harvestingCtrl == null) {
                yield break;
            }

            if (oldState is CropSlotStateHarvesting) {
                harvestingCtrl.anim.SetBool("IsHarvesting", false);
            }

            if (newState is CropSlotStateHarvesting) {
                harvestingCtrl.anim.SetBool("IsHarvesting", true);
            }

            yield break;
        }

        #endregion

    }

}
