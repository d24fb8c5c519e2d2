/*
 * Builds the unlock dialog for the eagle scout bun guest, which is answered by a second guest
 * unit, the cotton tail tourist. The class name pairs with "EagleScoutBunGuestUnitData" through
 * GuestDialogData.GetDataByGuestId.
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
  public class EagleScoutBunGuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      // Here the unlocked guest sits on the Right and the other guest on the Left; the middle
      // message carries three strings.
      return DialogSequence.Create
      (
        DialogMessage.Create("EagleScoutBunGuestUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_EagleScoutBun.A_EagleScoutIAmEagle),
        DialogMessage.Create("TouristCottonTailGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_EagleScoutBun.B_CottonTailWorkedHard, ScriptLocalization.GuestDialog_EagleScoutBun.C_CottonTailBouquet, ScriptLocalization.GuestDialog_EagleScoutBun.D_CottonTailCongrats),
        DialogMessage.Create("EagleScoutBunGuestUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_EagleScoutBun.E_EagleScoutWhoRU)
      );
    }
  }
}
