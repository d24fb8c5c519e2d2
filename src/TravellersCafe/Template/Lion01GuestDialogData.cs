/*
 * Builds the unlock dialog for the Lion01 guest as a four-line exchange with the Elephant01 guest
 * unit, one localized string per message. The class name pairs with "Lion01GuestUnitData" in
 * GuestDialogData.GetDataByGuestId.
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
  public class Lion01GuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      // The lion stays on the Right and the elephant on the Left throughout.
      return DialogSequence.Create
      (
        DialogMessage.Create("Lion01GuestUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_Lion01.A_LionBookedCafe),
        DialogMessage.Create("Elephant01GuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_Lion01.B_ElephantFun),
        DialogMessage.Create("Lion01GuestUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_Lion01.C_LionTeamFirst),
        DialogMessage.Create("Elephant01GuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_Lion01.D_ElephantSlumps)
      );
    }
  }
}
