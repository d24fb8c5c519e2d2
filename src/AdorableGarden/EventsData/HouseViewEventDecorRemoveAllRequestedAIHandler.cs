/*
 * Clears one house of every removable decor and pet. Decors are first copied out of the per-slot
 * collections, then removed one by one through the context, and a default is added back for each
 * wall or floor removed. Pets are removed by walking the unit list from its end.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;

    public class HouseViewEventDecorRemoveAllRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventHouseDecorInstanceRemoveAllRequestedData)myEventData;

            SkyDebug.Log("[HouseViewEventDecorRemoveAllRequestedAIHandler].ExecuteInternal");

            var house = context.Game.houseManager.GetHouse(eventData.houseType);
            // An unknown house type ends the handler with nothing removed.
            if (house == null)
                return;

            // Copying first means the removal loop below does not enumerate house.decorsInUse
            // while RemoveHouseDecor runs.
            var decorsInUseList = new System.Collections.Generic.List<HouseDecor>();
            foreach (var slotEntry in house.decorsInUse)
            {
                var decorsInUse = slotEntry.Value;
                decorsInUseList.AddRange(decorsInUse);
            }

            foreach (var houseDecor in decorsInUseList)
            {
                // Null entries and decors whose isCanRemove is false stay in place.
                if (houseDecor == null || houseDecor.isCanRemove == false)
                    continue;

                context.RemoveHouseDecor(eventData.houseType, houseDecor.instanceId);

                var decorTemplate = HouseDecorTemplate.GetById(houseDecor.templateId);
                // Only wall and floor types get a default re-added for their slot; for example,
                // removing a custom wall adds the default wall back.
                if(decorTemplate != null && HouseViewUtil.IsWallOrFloor(decorTemplate.decorType))
                    context.AddDefaultBySlot(house, decorTemplate.decorType);
            }
            // Walking backward keeps the indexes of not-yet-visited units valid if RemoveHousePet
            // takes the unit out of houseUnits.
            for (var i = house.houseUnits.Count - 1; i >= 0; i--)
            {
                var houseUnit = house.houseUnits[i];
                if (houseUnit == null || houseUnit.isCanRemove == false)
                    continue;

                context.RemoveHousePet(eventData.houseType, houseUnit.instanceId);
            }
        }
    }
}
