namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The festival's house AI: switches the stored festival to the active one and ticks its
    /// controller (FestivalHouseAISubControllerExt).
    /// </summary>
    public class FestivalHouseAISubController : HouseAISubController
    {
        public override void OnFirstUpdate(HouseLogicContext context) => FestivalHouseAISubControllerExt.OnFirstUpdate(this, context);

        public override void OnUpdate(HouseLogicContext context, float deltaTime) => FestivalHouseAISubControllerExt.OnUpdate(this, context, deltaTime);

        public override void OnUpdateFourFPS(HouseLogicContext context, float deltaTime) => FestivalHouseAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        public bool InitializeToCurEvent(bool isForced) => FestivalHouseAISubControllerExt.InitializeToCurEvent(this, context, isForced);
    }
}
