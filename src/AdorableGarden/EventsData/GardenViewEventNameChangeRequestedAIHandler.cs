/*
 * Sends a player name change to the settings sub-controller while a please-wait canvas covers the
 * screen, then reports the outcome to the player when the result callback fires.
 */
namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;
    using I2.Loc;
    using Miraren;
    using Miraren.View;

    public class GardenViewEventNameChangeRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventNameChangeRequestedData)myEventData;
            var settingsController = context.Ai.GetAISubController<SettingsAISubController>();
            // Show and hide are paired by this id, so the callback must hide with the same string
            // it was shown with.
            var waitId = "NameChangeRequest";
            MetaManager.instance.ShowPleaseWaitCanvas(waitId);
            settingsController.NameChange(eventData.newName, (error) =>
            {
                // The canvas is hidden first, on both the success and the failure path.
                MetaManager.instance.HidePleaseWaitCanvas(waitId);
                // A null or empty error string counts as success and shows a localized success
                // text. Any other error shows a generic invalid-operation popup, not the error
                // text itself.
                if (string.IsNullOrEmpty(error))
                {
                    MetaManager.instance.view.GetSubView<SystemTextSubView>()
                        .ShowSystemText(ScriptLocalization.Challenge.Success);
                }
                else
                {
                    MetaManager.instance.view.GetSubView<PopupDialogSubView>()
                        .ShowPopupDialog(ScriptLocalization.Word.Error, ScriptLocalization.Error.InvalidOperation, ScriptLocalization.Word.Ok);
                }
            });
        }
    }
}
