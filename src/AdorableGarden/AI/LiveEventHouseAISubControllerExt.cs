
/*
 * Update hooks for the live event house sub-controller; both methods have empty bodies.
 */
namespace Miraren.AdorableGarden.AI {
  public static class LiveEventHouseAISubControllerExt {
    public static void OnFirstUpdate(LiveEventHouseAISubController subController, HouseLogicContext context) {
    }

    public static void OnUpdateFourFPS(LiveEventHouseAISubController controller, HouseLogicContext context, float delta) {
    }
  }
}
