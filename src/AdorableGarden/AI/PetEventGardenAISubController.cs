namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The pet event's AI: keeps the stored event in line with the active one and ticks its
    /// controller (PetEventGardenAISubControllerExt).
    /// </summary>
    public partial class PetEventGardenAISubController : GardenAISubController
    {
        public override void OnFirstUpdate(GardenLogicContext context) => PetEventGardenAISubControllerExt.FirstUpdate(this, context);

        public override void OnUpdate(GardenLogicContext context, float deltaTime) => PetEventGardenAISubControllerExt.OnUpdate(this, context, deltaTime);

        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => PetEventGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        public void LocalInitializeToCurEvent(bool isForced) => PetEventGardenAISubControllerExt.LocalInitializeToCurEvent(context, this, isForced);

        public void FeedPetFood(int amt) => PetEventGardenAISubControllerExt.FeedPetFood(this, context, amt);

        public void EvolvePetOnce() => PetEventGardenAISubControllerExt.EvolvePetOnce(this, context);
    }
}
