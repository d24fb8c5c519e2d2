/*
 * Passes a unit's state change on to its view components. It finds the unit's room and unit view,
 * then starts one coroutine on coreGameView for each component, using the controller for that
 * component's type. If the unit is the child of a decor slot, it also starts coroutines for that
 * decor view's components. All coroutines start before any is awaited, so they run side by side,
 * and the handler finishes when the last of them completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventUnitStateChangedViewHandler : ModelEventUnitViewHandler
    {
        public override string GetUnitId(EventData eventData)
        {
            var unitStateData = (ModelEventUnitStateChangedData) eventData;
            return unitStateData.unit.GetInstanceId();
        }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            if (eventData == null)
                yield break;
            
            // A null game view is logged as an error, while the other missing objects below end
            // the handler without a log.
            if (coreGameView == null)
            {
                SkyDebug.LogError("[ModelEventUnitStateChangedViewHandler].PlayerInternal coreGameView is null");
                yield break;
            }
            
            var unitState = (ModelEventUnitStateChangedData) eventData;
            var roomsSubView = coreGameView.GetSubView<RoomsSubView>();
            // The room is found from the unit itself, since this event carries no room id.
            var roomView = roomsSubView?.GetRoomViewByUnit(unitState.unit);
            if (roomView == null)
                yield break;

            var unitId = GetUnitId(eventData);
            var unitView = roomView.GetUnitView(unitId);
            if (unitView == null)
                yield break;

            var coroutines = new List<Coroutine>();
            foreach (var comp in unitView.comps)
            {
                // Null component entries are skipped without a log. Components with no registered
                // controller are logged and skipped, so the other components still run.
                if (comp != null)
                {
                    var unitViewCompController = UnitViewCompController.GetUnitViewCompController(comp);
                    if (unitViewCompController == null)
                    {
                        SkyDebug.LogError($"[ModelEventUnitStateChangedViewHandler].PlayInternal failed to find unitView controller: {comp.GetType()}");
                        continue;
                    }
                    
                    SkyDebug.Log($"[ModelEventUnitStateChangedViewHandler].PlayInternal Starting Coroutine for {comp.GetType()}");
                    
                    // StartCoroutine runs the controller's routine on coreGameView right away up
                    // to its first yield, and passes both the old and new unit states.
                    coroutines.Add(coreGameView.StartCoroutine(unitViewCompController.OnUnitStateChanged(coreGame, coreGameView, unitView, comp, unitState.unitStateOld, unitState.unitStateNew)));
                }
            }
            
            // Small Hack for not having a single unit be a parent for both the DecorSlotViewComps and UnitViewComps
            var decorCompSlotParent = coreGame.GetDecorSlotByChildUnitId(unitState.unit.instanceId);
            // A null result means the unit sits under no decor slot, so only the unit's own
            // components react.
            if (decorCompSlotParent != null)
            {
                SkyDebug.Log($"[ModelEventUnitStateChangedViewHandler].PlayInternal Checking DecorCompSlotParent's DecorViewComp Start");
                var decorView = roomView.GetDecorView(decorCompSlotParent.GetInstanceId());
                if (decorView == null)
                {
                    SkyDebug.LogError($"[ModelEventUnitStateChangedViewHandler].PlayInternal decorView is null");
                }
                else
                {
                    if (decorView.comps != null)
                    {
                        foreach (var comp in decorView.comps)
                        {
                            var decorViewCompController = DecorViewCompController.GetDecorViewCompController(comp);
                            if (decorViewCompController == null)
                            {
                                SkyDebug.LogError($"[ModelEventUnitStateChangedViewHandler].PlayInternal failed to find DecorView controller: {comp.GetType()}");
                                continue;
                            }

                            SkyDebug.Log($"[ModelEventUnitStateChangedViewHandler].PlayInternal Starting Coroutine for {comp.GetType()}");
                            
                            // Each decor component is handed the child unit's view and both
                            // states, so the decor can react to its child's change.
                            coroutines.Add(coreGameView.StartCoroutine(decorViewCompController.HandleChildUnitStateUpdated(coreGameView, decorView, comp, unitView, unitState.unitStateOld, unitState.unitStateNew)));
                        }
                    }
                }
                SkyDebug.Log($"[ModelEventUnitStateChangedViewHandler].PlayInternal Checking DecorCompSlotParent's DecorViewComp End");
            }
            
            // Yielding a Unity Coroutine waits until it finishes. Since all are already running,
            // the total wait is about the longest one. For example, with 0.3 s and 0.5 s routines,
            // the handler waits 0.3 s and then about 0.2 s more.
            for (int i = 0; i < coroutines.Count; i++)
            {
                SkyDebug.Log($"[ModelEventUnitStateChangedViewHandler].PlayInternal Yielding Coroutine Index: {i} Start");
                var coroutine = coroutines[i];
                // Entries may be null if StartCoroutine returned none, so those are skipped.
                if (coroutine != null)
                {
                    yield return coroutine;
                }
                SkyDebug.Log($"[ModelEventUnitStateChangedViewHandler].PlayInternal Yielding Coroutine Index: {i} End");
            }
        }
    }
}
