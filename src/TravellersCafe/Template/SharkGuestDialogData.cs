/*
 * Builds the unlock dialog for the shark guest, a seven-message scene among the shark, the chef
 * and the promoter staff unit. The class name pairs with "SharkGuestUnitData" through
 * GuestDialogData.GetDataByGuestId.
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
  public class SharkGuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      return DialogSequence.Create
      (
        DialogMessage.Create("SharkGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_Shark.A_SharkPermit),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_Shark.B_ChefAllPermits),
        DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_Shark.C_PromoterNotThose),
        DialogMessage.Create("SharkGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_Shark.D_SharkHoldsHand),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_Shark.E_ChefNotReady, ScriptLocalization.GuestDialog_Shark.F_ChefHandsOver, ScriptLocalization.GuestDialog_Shark.G_ChefSaffron),
        DialogMessage.Create("SharkGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_Shark.H_SharkInsult, ScriptLocalization.GuestDialog_Shark.I_SharkAcorns, ScriptLocalization.GuestDialog_Shark.J_SharkEats),
        DialogMessage.Create("SharkGuestUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_Shark.K_SharkSomethingElse, ScriptLocalization.GuestDialog_Shark.L_SharkGobbles, ScriptLocalization.GuestDialog_Shark.M_SharkForget, ScriptLocalization.GuestDialog_Shark.N_SharkSource)
      );
    }
  }
}
