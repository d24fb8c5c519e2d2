/*
 * Builds the unlock dialog for the fancy llama guest: an exchange with the chef that ends with a
 * line whose text is filled in with a recipe name. GuestDialogData.GetDataByGuestId finds this
 * class from "LlamaFancyGuestUnitData".
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
  public class LlamaFancyGuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      return DialogSequence.Create
      (
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_LlamaFancy.A_ChefHowsDinner),
        DialogMessage.Create("LlamaFancyGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_LlamaFancy.B_LlamaDelicious),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_LlamaFancy.C_ChefServesDessert),
        DialogMessage.Create("LlamaFancyGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.GuestDialog_LlamaFancy.D_LlamaFumbles),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.GuestDialog_LlamaFancy.E_ChefOpenEyes),
        DialogMessage.Create("LlamaFancyGuestUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc(ScriptLocalization.GuestDialog_LlamaFancy.F_LlamaSavor, ScriptLocalization.CafeRecipe_ChickenMarsala.Name))
      );
    }
  }
}
