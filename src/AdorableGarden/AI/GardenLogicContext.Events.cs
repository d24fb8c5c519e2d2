/*
 * Forwards the garden context's pet event calls to static methods of
 * PetEventGardenAISubControllerExt. The context itself goes first and every other argument is
 * passed on unchanged, so a caller holding only the context can reach them.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The pet event calls made through the garden's context.
    /// </summary>
    public partial class GardenLogicContext
    {
        public void AdoptPet() => PetEventGardenAISubControllerExt.AdoptPet(this);

        public void ConsumeCostAndRerollCurrentLootChoice() => PetEventGardenAISubControllerExt.ConsumeCostAndRerollCurrentLootChoice(this);

        public void ChangePetNameOnly(string newName, bool isForced) => PetEventGardenAISubControllerExt.ChangePetNameOnly(this, newName, isForced);

        public void LocalInitializeToCurEvent(PetEventGardenAISubController controller, bool isForced) => PetEventGardenAISubControllerExt.LocalInitializeToCurEvent(this, controller, isForced);
    }
}
