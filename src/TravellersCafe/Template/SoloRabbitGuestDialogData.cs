/*
 * Builds the unlock dialog for the solo rabbit guest as five alternating messages with the chef,
 * with the guest on the Left and the chef on the Right. GuestDialogData.GetDataByGuestId finds
 * this class from "SoloRabbitGuestUnitData".
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
  public class SoloRabbitGuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      // Only the chef's first message carries two localized strings; every other message has one.
      return DialogSequence.Create
      (
        DialogMessage.Create("SoloRabbitGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_SoloRabbit.A_SoloRabbitSandwichTune),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_SoloRabbit.B_ChefServes, ScriptLocalization.GuestDialog_SoloRabbit.C_ChefParty),
        DialogMessage.Create("SoloRabbitGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_SoloRabbit.D_SoloRabbitOh),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_SoloRabbit.E_ChefRequest),
        DialogMessage.Create("SoloRabbitGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_SoloRabbit.F_SoloRabbitPay)
      );
    }
  }
}
