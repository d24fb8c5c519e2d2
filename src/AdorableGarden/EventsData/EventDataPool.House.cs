/*
 * Fills model event payloads for changes to placed house decor and to decor and pet counts, most
 * of them tagged with a HouseType. Each factory gets an instance from Get<T>, copies its arguments
 * field by field and returns it. Decor instances are identified by a long instanceId, while
 * previews and count changes use template id strings instead. Positions and scales are Vector2
 * structs, so they are copied, and the caller can reuse its vectors once the call returns.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        /// <summary>
        /// Eight values are copied in parameter order. The three trailing flags are all positional
        /// bools, so mixing up isPlayerOwned, isCanRemove and isPlayVfx still compiles but stores
        /// the wrong flags.
        /// </summary>
        public ModelEventHouseDecorInstanceCreatedData GetModelEventHouseDecorInstanceCreatedData(HouseType houseType, long instanceId, string templateId, Vector2 pos, Vector2 scale, bool isPlayerOwned, bool isCanRemove, bool isPlayVfx)
        {
            ModelEventHouseDecorInstanceCreatedData data = Get<ModelEventHouseDecorInstanceCreatedData>();
            data.houseType = houseType;
            data.instanceId = instanceId;
            data.templateId = templateId;
            data.pos = pos;
            data.scale = scale;
            data.isPlayerOwned = isPlayerOwned;
            data.isCanRemove = isCanRemove;
            data.isPlayVfx = isPlayVfx;
            return data;
        }

        /// <summary>
        /// Both positions are stored. A move from (1, 2) to (4, 2) gives oldPos (1, 2) and newPos
        /// (4, 2), and no offset is computed here.
        /// </summary>
        public ModelEventHouseDecorInstanceMovedData GetModelEventHouseDecorInstanceMovedData(HouseType houseType, long instanceId, Vector2 oldPos, Vector2 newPos)
        {
            ModelEventHouseDecorInstanceMovedData data = Get<ModelEventHouseDecorInstanceMovedData>();
            data.houseType = houseType;
            data.instanceId = instanceId;
            data.oldPos = oldPos;
            data.newPos = newPos;
            return data;
        }

        /// <summary>
        /// Carries the template id and both ownership flags besides the instance id, but no
        /// position or scale.
        /// </summary>
        public ModelEventHouseDecorInstanceRemovedData GetModelEventHouseDecorInstanceRemovedData(HouseType houseType, long instanceId, string templateId, bool isPlayerOwned, bool isCanRemove)
        {
            ModelEventHouseDecorInstanceRemovedData data = Get<ModelEventHouseDecorInstanceRemovedData>();
            data.houseType = houseType;
            data.instanceId = instanceId;
            data.templateId = templateId;
            data.isPlayerOwned = isPlayerOwned;
            data.isCanRemove = isCanRemove;
            return data;
        }

        /// <summary>
        /// Previews are keyed by template id, not instance id, since no instance id is passed. The
        /// removal payload below needs only the house and the template id.
        /// </summary>
        public ModelEventHouseDecorPreviewCreatedData GetModelEventHouseDecorPreviewCreatedData(HouseType houseType, string decorTemplateId, Vector2 pos, Vector2 scale)
        {
            ModelEventHouseDecorPreviewCreatedData data = Get<ModelEventHouseDecorPreviewCreatedData>();
            data.houseType = houseType;
            data.decorTemplateId = decorTemplateId;
            data.pos = pos;
            data.scale = scale;
            return data;
        }

        public ModelEventHouseDecorPreviewRemovedData GetModelEventHouseDecorPreviewRemovedData(HouseType houseType, string decorTemplateId)
        {
            ModelEventHouseDecorPreviewRemovedData data = Get<ModelEventHouseDecorPreviewRemovedData>();
            data.houseType = houseType;
            data.decorTemplateId = decorTemplateId;
            return data;
        }

        /// <summary>
        /// sortOrder is stored with no range check, together with the SkySortLayerType it belongs
        /// to.
        /// </summary>
        public ModelEventHouseDecorSortingChangedData GetModelEventHouseDecorSortingChangedData(HouseType houseType, long decorInstanceId, SkySortLayerType sortLayer, int sortOrder)
        {
            ModelEventHouseDecorSortingChangedData data = Get<ModelEventHouseDecorSortingChangedData>();
            data.houseType = houseType;
            data.decorInstanceId = decorInstanceId;
            data.sortLayer = sortLayer;
            data.sortOrder = sortOrder;
            return data;
        }

        /// <summary>
        /// Owned counts carry no HouseType, unlike the used-count factories below, which also
        /// record the house.
        /// </summary>
        public ModelEventHouseDecorOwnedCountChangedData GetModelEventHouseDecorOwnedCountChangedData(string houseDecorTemplateId, int oldCount, int newCount)
        {
            ModelEventHouseDecorOwnedCountChangedData data = Get<ModelEventHouseDecorOwnedCountChangedData>();
            data.houseDecorTemplateId = houseDecorTemplateId;
            data.oldCount = oldCount;
            data.newCount = newCount;
            return data;
        }

        public ModelEventHouseDecorUsedCountChangedData GetModelEventHouseDecorUsedCountChanged(HouseType houseType, string houseDecorTemplateId, int oldCount, int newCount)
        {
            ModelEventHouseDecorUsedCountChangedData data = Get<ModelEventHouseDecorUsedCountChangedData>();
            data.houseType = houseType;
            data.houseDecorTemplateId = houseDecorTemplateId;
            data.oldCount = oldCount;
            data.newCount = newCount;
            return data;
        }

        /// <summary>
        /// Works like the decor used-count factory but for a pet template id. The counts are copied
        /// unchanged, so oldCount 2 and newCount 1 record one fewer use.
        /// </summary>
        public ModelEventHousePetUsedCountChangedData ModelEventHousePetUsedCountChanged(HouseType houseType, string petTemplateId, int oldCount, int newCount)
        {
            ModelEventHousePetUsedCountChangedData data = Get<ModelEventHousePetUsedCountChangedData>();
            data.houseType = houseType;
            data.petTemplateId = petTemplateId;
            data.oldCount = oldCount;
            data.newCount = newCount;
            return data;
        }
    }
}
