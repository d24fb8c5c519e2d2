/*
 * Creates, looks up and removes unit views kept in the sub view's UnitViews dictionary, keyed by
 * unit instance id. Both create entry points go through HandleCreateUnitView. It returns any
 * existing view for the same instance id; otherwise it builds one from the template's view prefab
 * or, lacking a prefab, takes one from a pool chosen by template kind, then initializes,
 * subscribes and registers it. RemoveUnitView releases pooled views back to their pool and
 * destroys the rest before dropping the dictionary entry.
 */
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
	public static class UnitsSubViewExt
	{
        public static void OnInitialize(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitsSubView unitsSubView)
        {

        }

        public static UnitView GetUnitView(UnitsSubView unitsSubView, long instanceId)
        {
            if (unitsSubView.UnitViews.ContainsKey(instanceId))
            {
                return unitsSubView.UnitViews[instanceId];
            }
            return null;
        }

        public static UnitView CreateUnitView(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitsSubView unitsSubView, Unit unit, PlacementSettings placementSettings)
        {
            // The plain create call uses the room sub view's current room and no house unit.
            BaseRoomView roomView = gameView.GetSubView<RoomSubView>().GetRoomView();
            return HandleCreateUnitView(game, gameView, unitsSubView, roomView, unit, placementSettings, null);
        }

        public static UnitView CreateUnitViewInRoomView(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitsSubView unitsSubView, Unit unit, BaseRoomView roomView, PlacementSettings placementSettings, HouseUnit houseUnit)
        {
            return HandleCreateUnitView(game, gameView, unitsSubView, roomView, unit, placementSettings, houseUnit);
            
        }

        private static UnitView HandleCreateUnitView(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitsSubView unitsSubView, BaseRoomView roomView, Unit unit, PlacementSettings placementSettings, HouseUnit houseUnit)
        {
            if (unit == null) return null;
            SkyDebug.Log("[UnitsSubView].HandleCreateUnitView " + roomView?.name + " [" + unit.templateId + "]");
            UnitView unitView = GetUnitView(unitsSubView, unit.instanceId);
            // An existing entry is returned as it is, so creating twice for one instance id never
            // re-initializes or duplicates the view.
            if (unitView != null) return unitView;
            UnitTemplate unitTemplate = UnitTemplate.GetUnitById(unit.templateId);
            if (unitTemplate == null) return null;
            var viewPrefab = unitTemplate.GetViewPrefab();
            if (viewPrefab == null)
            {
                // Pool choice: guest templates use guestViewPool, staff templates use
                // staffViewPool, and anything else uses the general unitViewPool.
                var pool = unitsSubView.unitViewPool;
                if (unitTemplate is GuestUnitTemplate)
                    pool = unitsSubView.guestViewPool;
                else if (unitTemplate is StaffUnitTemplate)
                    pool = unitsSubView.staffViewPool;
                
                unitView = pool.Get<UnitView>();
            }
            else
            {
                unitView = viewPrefab.Instantiate<UnitView>();
                if (unitView != null)
                {
                    // Only prefab-built views are parented to the room here; pooled views are not
                    // reparented.
                    unitView.transform.SetParent(roomView.transform);
                }
            }
            if (unitView != null)
            {
                unitView.Initialize(game, gameView, roomView, unit, placementSettings, houseUnit);
                if (unitView.UnitSprite != null)
                {
                    unitView.UnitSprite.transform.localScale = placementSettings.scale;
                }

                // Removing the handler before adding it keeps a single subscription, even when a
                // pooled view already carried one from an earlier use.
                unitView.ViewEventUnitClicked -= unitsSubView.ViewEventUnitClicked;
                unitView.ViewEventUnitClicked += unitsSubView.ViewEventUnitClicked;
                
                unitsSubView.UnitViews.Add(unit.instanceId, unitView);
                return unitView;
            }
            UnityEngine.Debug.LogError("[UnisSubView].HandleCreateUnitView: Error in instantiating view [" + unit.templateId + "]", unitsSubView);
            return null;
        }
        
        public static void RemoveUnitView(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitsSubView unitsSubView, Unit unit)
        {
            if (unit == null || !unitsSubView.UnitViews.ContainsKey(unit.instanceId)) return;
            UnitView unitView = unitsSubView.UnitViews[unit.instanceId];
            var poolComp = unitView?.GetComponent<GameObjectPoolChild>();
            // Views that came from a pool carry GameObjectPoolChild and are released for reuse
            // instead of being destroyed.
            if (poolComp != null)
            {
                poolComp.Release();
            }
            else
            {
                UnityEngine.Object.Destroy(unitView?.gameObject);
            }
            unitsSubView.UnitViews.Remove(unit.instanceId);
        }
    }
}
