/*
 * Shows or hides the go-to button on a decor info panel, and on click closes open overlays and
 * starts the guided walk to the slot that holds the decor. The click applies the same
 * DecorViewUtil visibility test, so it only acts on a decor the list would show.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using DG.Tweening;

namespace Miraren.TravellersCafe.View
{
    public static class DecorInfoGoToButtonController
    {
        public static void OnInitialize(CoreGame game, DecorInfoGoToButton infoButton, string decorTemplateId)
        {
            bool isShowDecor = DecorViewUtil.IsShowDecorInList(game, infoButton.TemplateId);
            infoButton.button.gameObject.SetActive(isShowDecor);
        }

        public static void OnButtonClick(CoreGame game, CoreGameView gameView, DecorInfoGoToButton infoButton)
        {
            string decorTemplateId =  infoButton.TemplateId;
            if (DecorViewUtil.IsShowDecorInList(game, decorTemplateId))
            {
                // Overlays are cleared before the guide starts, so none remain above the game view
                // while it runs.
                UIOverlayController.instance.ClearOverlays();
                
                var decorSlotId = DecorSlotData.GetDecorSlotIdByDecorId(decorTemplateId);
                
                // The coroutine runs on gameView, so its lifetime follows the game view rather
                // than the button.
                gameView.StartCoroutine(GuidedTaskBuildDecorController.HandleGuideToDecor(game, gameView, decorSlotId, decorTemplateId));
            }
        }
    }
}
