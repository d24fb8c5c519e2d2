/*
 * Builds the unlock dialog for the Rabbit01 guest. The Rabbit02 unit speaks first on the Left and
 * Rabbit01 answers on the Right, each with two localized lines. GuestDialogData.GetDataByGuestId
 * finds this class from "Rabbit01GuestUnitData".
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
  public class Rabbit01GuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      return DialogSequence.Create
      (
        DialogMessage.Create("Rabbit02GuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_Rabbit01.A_Rabbit02Sobs, ScriptLocalization.GuestDialog_Rabbit01.B_Rabbit02Reaches),
        DialogMessage.Create("Rabbit01GuestUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_Rabbit01.C_Rabbit01Stop, ScriptLocalization.GuestDialog_Rabbit01.D_Rabbit01NotCool)
      );
    }
  }
}
