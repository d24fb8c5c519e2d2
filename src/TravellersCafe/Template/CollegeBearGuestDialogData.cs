/*
 * Supplies the dialog shown when the college bear guest is unlocked: an alternating exchange
 * between that guest and the chef, built from localized strings and passed to
 * DialogSequence.Create. The class name must stay as it is so that
 * GuestDialogData.GetDataByGuestId can derive it from "CollegeBearGuestUnitData".
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
  public class CollegeBearGuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      // The messages are passed in conversation order, with the guest always on the Left and the
      // chef on the Right; a message with two strings gives its speaker two consecutive lines.
      return DialogSequence.Create
      (
        DialogMessage.Create("CollegeBearGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_CollegeBear.A_CollegeBearAcceptance),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_CollegeBear.B_ChefCongrats, ScriptLocalization.GuestDialog_CollegeBear.C_ChefWhatMajor),
        DialogMessage.Create("CollegeBearGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_CollegeBear.D_CollegeBearDunno),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_CollegeBear.E_ChefHowCome),
        DialogMessage.Create("CollegeBearGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_CollegeBear.F_CollegeBearStudyHard, ScriptLocalization.GuestDialog_CollegeBear.G_CollegeBearMemorized)
      );
    }
  }
}
