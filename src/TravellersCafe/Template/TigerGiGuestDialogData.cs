/*
 * Builds the unlock dialog for the TigerGi guest, which speaks four messages alone and switches
 * sides each time before the chef gets the final line. The class name pairs with
 * "TigerGiGuestUnitData" for GuestDialogData.GetDataByGuestId.
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
  public class TigerGiGuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      return DialogSequence.Create
      (
        DialogMessage.Create("TigerGiGuestUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_TigerGi.A_TigerGiCrane),
        DialogMessage.Create("TigerGiGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_TigerGi.B_TigerGiCraneBreak),
        DialogMessage.Create("TigerGiGuestUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_TigerGi.C_TigerGiTiger),
        DialogMessage.Create("TigerGiGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_TigerGi.D_TigerGiTigerBreak),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_TigerGi.E_ChefLeave)
      );
    }
  }
}
