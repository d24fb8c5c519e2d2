/*
 * Base class for the per-component view controllers of units, found by naming convention and
 * cached as one instance per component type. The controller for component type X is the class
 * named X plus Controller in this namespace. Its virtual hooks for init, unload, four-per-second
 * updates, clicks and state changes do nothing by default. The exception is OnInitialize, which
 * replays the unit's current state as a change from null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public abstract class UnitViewCompController
    {
        /// <summary>
        /// Shared by all callers, so one controller instance serves every component of the same
        /// type and keeps no per-unit state of its own.
        /// </summary>
        private static Dictionary<Type, UnitViewCompController> unitViewCompTypeToController = new Dictionary<Type, UnitViewCompController>();

        public static UnitViewCompController GetUnitViewCompController(UnitViewComp comp)
        {
            var compType = comp.GetType();
            if (!unitViewCompTypeToController.ContainsKey(compType))
            {
                // For example, UnitViewCompAngry resolves to
                // Miraren.TravellersCafe.View.UnitViewCompAngryController; Type.GetType with a
                // name that has no assembly searches only the calling assembly and the core
                // library.
                var unitViewCompControllerTypeName = $"Miraren.TravellersCafe.View.{compType.Name}Controller";
                var unitViewCompControllerType = System.Type.GetType(unitViewCompControllerTypeName);
                if (unitViewCompControllerType == null)
                {
                    SkyDebug.LogError($"{unitViewCompControllerTypeName} must be defined in the logic project");
                    // A missing controller is not cached, so the lookup and the error repeat on
                    // every call.
                    return null;
                }
                var unitViewCompController = Activator.CreateInstance(unitViewCompControllerType) as UnitViewCompController;
                unitViewCompTypeToController.Add(compType, unitViewCompController);
            }
            return unitViewCompTypeToController[compType];
        }

        public virtual void OnInitialize(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp)
        {
            var currentUnit = game.GetUnitByInstanceId(comp.Unit.instanceId);
            if (currentUnit != null)
            {
                // A null oldState lets subclasses treat initialisation as entering the current
                // state. The unit is fetched again by instance id so its live state is used, and
                // nothing runs if it no longer exists.
                gameView.StartCoroutine(OnUnitStateChanged(game, gameView, unitView, comp, null, currentUnit.unitState));
            }
        }

        public virtual void OnUnload(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp)
        {

        }

        public virtual void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, float deltaTime)
        {

        }

        public virtual void OnUnitViewClicked(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp)
        {

        }

        public virtual IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, UnitState oldState,
            UnitState newState)
        {
            yield break;
        }
    }
}
