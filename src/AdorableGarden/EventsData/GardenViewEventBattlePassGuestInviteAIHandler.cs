/*
 * Handles a battle-pass guest invite by finding the definition for the game's current battle-pass
 * id and reading its elite guest unit. It then shows a popup with that unit's description, and the
 * popup's callback forwards the invite to the battle-pass sub-controller.
 */
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Template;
using Miraren.View;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventBattlePassGuestInviteAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBattlePassGuestInviteData)myEventData;
            SkyDebug.Log($"[GardenViewEventBattlePassGuestInviteAIHandler].ExecuteInternal");
            var battlePassDef = BattlePassDef.GetById(context.Game.battlePassManager.battlePassId);
            // If no definition exists for the stored id, or the one found is inactive, the handler
            // logs an error and shows no popup.
            if (battlePassDef == null || !battlePassDef.IsActive())
            {
                SkyDebug.LogError($"[GardenViewEventBattlePassGuestInviteAIHandler].ExecuteInternal No Active BattlePassDef");
                return;
            }

            var unitTemplate = UnitTemplate.GetUnitById(battlePassDef.GetBattlePassEliteGuest());

            var popupDialogSubView = MetaManager.instance.view.GetSubView<PopupDialogSubView>();
            // The lambda after the cancel label captures the context and passes it to
            // HandleBattlePassGuestInvite.
            popupDialogSubView.ShowPopupDialog((StringParamLoc)ScriptLocalization.BattlePass.UnitStartTitle,
                (StringParamLoc)unitTemplate.des, (StringParamLoc)ScriptLocalization.Word.Start, null, true,
                ScriptLocalization.Word.Cancel, () => { context.Ai.GetAISubController<BattlePassGardenAISubController>().HandleBattlePassGuestInvite(context); });
        }
    }
}
