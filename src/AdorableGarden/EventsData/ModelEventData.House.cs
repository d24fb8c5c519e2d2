/*
 * Payloads for house decor and house pets: creation, moves, removal, previews, sorting and count
 * changes. Most carry a houseType with an instance or template id, which places the decor in one
 * house; instance ids are long and template ids are strings. The owned-count event has no
 * houseType while the used counts do, so ownership is a single total and use is counted per house.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventHouseDecorInstanceCreatedData : EventData
    {
        public HouseType houseType;
        public long instanceId;
        public string templateId;
        public Vector2 pos;
        public Vector2 scale;
        public bool isPlayerOwned;
        public bool isCanRemove;
        public bool isPlayVfx;
    }

    public class ModelEventHouseDecorInstanceMovedData : EventData
    {
        public HouseType houseType;
        public long instanceId;
        /// <summary>
        /// Vector2 is a struct, so oldPos and newPos are copies that keep their values even if the
        /// source position changes later.
        /// </summary>
        public Vector2 oldPos;
        public Vector2 newPos;
    }

    public class ModelEventHouseDecorInstanceRemovedData : EventData
    {
        public HouseType houseType;
        public long instanceId;
        public string templateId;
        public bool isPlayerOwned;
        public bool isCanRemove;
    }

    public class ModelEventHouseDecorPreviewCreatedData : EventData
    {
        public HouseType houseType;
        public string decorTemplateId;
        public Vector2 pos;
        public Vector2 scale;
    }

    public class ModelEventHouseDecorPreviewRemovedData : EventData
    {
        public HouseType houseType;
        public string decorTemplateId;
    }

    public class ModelEventHouseDecorSortingChangedData : EventData
    {
        public HouseType houseType;
        public long decorInstanceId;
        public SkySortLayerType sortLayer;
        public int sortOrder;
    }

    public class ModelEventHouseDecorOwnedCountChangedData : EventData
    {
        public string houseDecorTemplateId;
        public int oldCount;
        public int newCount;
    }

    public class ModelEventHouseDecorUsedCountChangedData : EventData
    {
        public HouseType houseType;
        public string houseDecorTemplateId;
        public int oldCount;
        public int newCount;
    }

    public class ModelEventHousePetUsedCountChangedData : EventData
    {
        public HouseType houseType;
        public string petTemplateId;
        public int oldCount;
        public int newCount;
    }
}
