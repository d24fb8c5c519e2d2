/*
 * Base class for controllers of room view components, with empty virtual hooks for initialize,
 * unload, per-frame update and a 10 FPS update that subclasses override. GetRoomViewCompController
 * finds a component's controller by name: the component's runtime type name plus "Controller" in
 * the View namespace. The controller is created by reflection on first request and cached per
 * component type in a static dictionary, so all components of one type share one controller
 * instance.
 */
using Miraren.TravellersCafe.Core;
using System;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.View
{
    public abstract class RoomViewCompController
    {
        private static Dictionary<Type, RoomViewCompController> RoomViewCompTypeToController = new Dictionary<Type, RoomViewCompController>();

        public static RoomViewCompController GetRoomViewCompController(RoomViewComp comp)
        {
            Type type = comp.GetType();
            if (!RoomViewCompTypeToController.ContainsKey(type))
            {
                string controllerTypeName = "Miraren.TravellersCafe.View." + type.Name + "Controller";
                // Type.GetType with a name that has no assembly qualifier searches only the
                // calling assembly and mscorlib, so the controller class must be defined in this
                // assembly.
                Type controllerType = Type.GetType(controllerTypeName);
                if (controllerType == null)
                {
                    SkyDebug.LogError(controllerTypeName + " must be defined in the logic project");
                }

                var newRoomViewCompController = Activator.CreateInstance(controllerType) as RoomViewCompController;
                RoomViewCompTypeToController.Add(type, newRoomViewCompController);
            }

            return RoomViewCompTypeToController[type];
        }

        public virtual void OnInitialize(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp)
        {
        }

        public virtual void OnUnload(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp)
        {
        }

        public virtual void OnUpdate(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp, float deltaTime)
        {
        }

        public virtual void OnUpdate10FPS(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp)
        {
        }
    }
}
