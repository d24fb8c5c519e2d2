/*
 * Turns edit-mode requests from the house UI into view events on gameView, each carrying data
 * taken from EventDataPool. Each handler first maps the UI's house category to the current house
 * type. Flip and remove look up the id as a decor first and then as a unit, and they throw if
 * neither matches. Remove, remove-all and done all end edit mode through RequestEditEnd, but
 * remove-all only does so once its confirmation popup callback runs.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Rendering;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.Localize;
using Miraren.SkyStore;
using Miraren.Util;
using Miraren.View;
using Vector2 = UnityEngine.Vector2;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseViewExt
    {
        public static void OnDecorLayerChangeRequested(HouseGame game, HouseGameView gameView, UIHouseView uiView, Vector2 moveDir)
        {
            var houseType = gameView.GetCurHouseTypeByCategory(uiView.HouseCategory);
            var houseView = gameView.GetSubView<HouseSubView>().GetHouseView(houseType);
            // The decor is null when no house view exists or nothing is being edited, and the
            // request is then ignored.
            var decor = houseView?.EditingObj;
            if (decor == null)
                return;

            SortingGroup sortingGroup = decor.GetSortingGroup();
            
            // No event is raised if the sorting layer name doesn't parse to SkySortLayerType. The
            // new order is the current order plus moveDir.y truncated to int. For example, order 5
            // with y = 1 asks for 6, y = -1 asks for 4, and y = 0.5 asks for 5 again.
            if (EnumUtil.TryParseEnum<SkySortLayerType>(sortingGroup.sortingLayerName, out SkySortLayerType sortLayerType))
            {
                gameView.ViewEventHouseDecorSortingChangeRequested?.Invoke(
                    EventDataPool.instance.GetViewEventHouseDecorSortingChangeRequestedData(
                        houseType, decor.GetInstanceId(), 
                        sortLayerType, sortingGroup.sortingOrder + (int) moveDir.y));
            }
        }

        public static void OnFlipRequested(HouseGame game, HouseGameView gameView, UIHouseView uiView, long instanceId)
        {
            var houseType = gameView.GetCurHouseTypeByCategory(uiView.HouseCategory);
            // A house must exist for the current type, because the lookups below are called on it
            // directly.
            var house = game.houseManager.GetHouse(houseType);
            
            // The decor lookup wins, so an id that matches a decor is always flipped as a decor
            // and the unit lookup runs only when that fails.
            var decor = house.GetHouseDecor(instanceId);
            bool isUnit = false;
            if (decor == null)
            {
                var unit = house.GetHouseUnit(instanceId);
                isUnit = true;
                if (unit == null)
                {
                    // An id that matches neither a decor nor a unit throws instead of being
                    // ignored.
                    throw new UnityException($"[UIHouseViewExt].OnFlipRequested No decor or unit found [{instanceId}]");
                }
            }

            // The ?.Invoke means the request is dropped when nothing is subscribed.
            if (isUnit)
            {
                gameView.ViewEventHouseUnitFlipRequested?.Invoke(
                    EventDataPool.instance.GetViewEventHouseUnitFlipRequestedData(
                        houseType, instanceId));                
            }
            else
            {
                gameView.ViewEventHouseDecorFlipRequested?.Invoke(
                    EventDataPool.instance.GetViewEventHouseDecorFlipRequestedData(
                        houseType, instanceId));
            }
        }

        public static void OnObjectRemoveRequested(HouseGame game, HouseGameView gameView, UIHouseView uiView, long instanceId)
        {
            var houseType = gameView.GetCurHouseTypeByCategory(uiView.HouseCategory);
            var house = game.houseManager.GetHouse(houseType);
         
            // The decor lookup takes priority in the same way as for flip.
            var decor = house.GetHouseDecor(instanceId);
            bool isUnit = false;
            if (decor == null)
            {
                var unit = house.GetHouseUnit(instanceId);
                if (unit == null)
                {
                    throw new UnityException($"[UIHouseViewExt].OnDecorRemoveRequested No decor or unit found [{instanceId}]");
                }
                else
                {
                    isUnit = true;
                }
            }

            if (isUnit)
            {
                gameView.ViewEventHouseUnitInstanceRemoveRequested?.Invoke(
                    EventDataPool.instance.GetViewEventHouseUnitInstanceRemoveRequestedData(
                        houseType, instanceId));
            }
            else
            {
                gameView.ViewEventHouseDecorInstanceRemoveRequested?.Invoke(
                    EventDataPool.instance.GetViewEventHouseDecorInstanceRemoveRequestedData(
                        houseType, instanceId));
            }
            
            // Edit mode ends after either removal event, whether or not anything handled it.
            uiView.RequestEditEnd();
        }
        
        public static void OnDecorRemoveAllRequested(HouseGame game, HouseGameView gameView, UIHouseView uiView)
        {
            // The house type is taken when the popup opens, so the callback acts on that type even
            // if the view changes before confirmation.
            var curHouseType = gameView.GetCurHouseTypeByCategory(uiView.HouseCategory);
            // The removal and the end of editing are inside the callback lambda, so nothing
            // happens until the popup invokes it.
            MetaManager.instance.view.GetSubView<PopupDialogSubView>().ShowPopupDialog(
                ScriptLocalization.Common.RemoveAll,
                ScriptLocalization.Common.AreYouSure,
                ScriptLocalization.Word.Yes, ScriptLocalization.Common.CannotBeUndone,
                true, ScriptLocalization.Word.Cancel,
                () =>
                {
                    gameView.ViewEventHouseDecorInstanceRemoveAllRequested?.Invoke(
                        EventDataPool.instance.GetViewEventHouseDecorInstanceRemoveAllRequestedData(curHouseType));
                    uiView.RequestEditEnd();
                }, null, false, false);
        }

        public static void OnDecorEditDoneRequested(HouseGame game, HouseGameView gameView, UIHouseView uiView, long instanceId)
        {
            // Finishing an edit raises no view event and only ends edit mode.
            uiView.RequestEditEnd();
        }
    }
}
