/*
 * Builds the unlock dialog for the giraffe dev guest as a four-message exchange with the salesman
 * staff unit. GuestDialogData.GetDataByGuestId finds this class from "GiraffeDevGuestUnitData".
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
  public class GiraffeDevGuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      // The salesman opens the sequence, so the first speaker is a staff unit rather than the
      // guest being unlocked; each speaker keeps one side throughout, salesman Right and guest
      // Left.
      return DialogSequence.Create
      (
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_GiraffeDev.A_SalesmanHotDeal, ScriptLocalization.GuestDialog_GiraffeDev.B_SalesmanTaroCakes),
        DialogMessage.Create("GiraffeDevGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_GiraffeDev.C_GiraffeDevSellPens),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_GiraffeDev.D_SalesmanForYouOnly),
        DialogMessage.Create("GiraffeDevGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_GiraffeDev.E_GiraffeDevHoursLater, ScriptLocalization.GuestDialog_GiraffeDev.F_GiraffeDevBestDeal)
      );
    }
  }
}
