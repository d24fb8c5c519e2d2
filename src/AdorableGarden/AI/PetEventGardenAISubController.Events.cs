/*
 * Forwards one pet evolution, with the controller and the given garden context, to
 * PetEventGardenAISubControllerExt.
 */
namespace Miraren.AdorableGarden.AI
{
    public partial class PetEventGardenAISubController
    {
        public void EvolvePetOnce(GardenLogicContext gContext) => PetEventGardenAISubControllerExt.EvolvePetOnce(this, gContext);
    }
}
