/*
 * Finds the controller that advances an AI action, making one shared controller per action type on
 * first use and caching it. The same instance serves every action of that type, so each controller
 * keeps progress on the action, never on itself. The view-event hooks do nothing unless a subclass
 * overrides them.
 */
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.EventsData;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public abstract class AIActionController
    {
        static private Dictionary<Type, AIActionController> aiActionTypeToController = new Dictionary<Type, AIActionController>();

        public static AIActionController GetAIActionController(AIAction action)
        {
            Type type = action.GetType();
            if (!aiActionTypeToController.ContainsKey(type))
            {
                // The controller is found by naming convention: an AIActionCook resolves to
                // Miraren.TravellersCafe.AI.AIActionCookController. If no such class exists,
                // Type.GetType returns null and CreateInstance throws.
                var controller = Activator.CreateInstance(Type.GetType($"Miraren.TravellersCafe.AI.{type.Name}Controller")) as AIActionController;
                aiActionTypeToController.Add(type, controller);
            }

            return aiActionTypeToController[type];
        }

        abstract public void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit);
        
        virtual public void OnViewEventFoodRequestCompleted(
            AIAction action,
            ViewEventFoodRequestCompletedData eventData)
        {
        }

        virtual public void OnViewEventUnitClicked(
            AIAction action, 
            ViewEventUnitClickedData eventData)
        {
        }
    }
}
