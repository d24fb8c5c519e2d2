/*
 * Static entry points that pass each room view component lifecycle event (initialize, unload,
 * per-frame update and the 10 FPS update) to the controller that
 * RoomViewCompController.GetRoomViewCompController returns for that component, with the same
 * arguments.
 */
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public static class RoomViewCompControllerManager
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp)
        {
            // The controller is looked up again on every call rather than stored, so each event
            // goes to whatever controller the lookup returns for this component at that moment.
            var controller = RoomViewCompController.GetRoomViewCompController(comp);
            controller.OnInitialize(game, gameView, roomView, comp);
        }

        public static void OnUnload(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp)
        {
            var controller = RoomViewCompController.GetRoomViewCompController(comp);
            controller.OnUnload(game, gameView, roomView, comp);
        }

        public static void OnUpdate(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp, float deltaTime)
        {
            var controller = RoomViewCompController.GetRoomViewCompController(comp);
            controller.OnUpdate(game, gameView, roomView, comp, deltaTime);
        }

        public static void OnUpdate10FPS(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp)
        {
            //Trigger every 0.1 second - 10 FPS
            var controller = RoomViewCompController.GetRoomViewCompController(comp);
            controller.OnUpdate10FPS(game, gameView, roomView, comp);
        }
    }
}
