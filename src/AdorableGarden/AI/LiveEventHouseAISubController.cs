/*
 * Forwards the live events' first update and four-a-second house tick to
 * LiveEventHouseAISubControllerExt, with the controller and the house context it is given.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The live events' house AI (LiveEventHouseAISubControllerExt).
    /// </summary>
    public class LiveEventHouseAISubController : HouseAISubController
    {
        public override void OnFirstUpdate(HouseLogicContext context) => LiveEventHouseAISubControllerExt.OnFirstUpdate(this, context);

        public override void OnUpdateFourFPS(HouseLogicContext context, float deltaTime) => LiveEventHouseAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
    }
}
