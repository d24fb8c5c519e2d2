using System;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a garden: the lounge (floor 0) with its crop floors stacked above it
    /// (floor i is cropFloorDefs[i - 1]).
    /// </summary>
    public class GardenTemplate : TemplateBase<GardenTemplate>
    {
        public LoungeFloorDef loungeFloorDef;
        public CropFloorDef[] cropFloorDefs = new CropFloorDef[0];

        public static GardenTemplate GetGardenTemplateById(string templateId)
        {
            return Find(templateId);
        }

        public int GetNumFloors()
        {
            return cropFloorDefs.Length + 1;
        }

        /// <summary>
        /// The floor at an index, or null for an index outside the garden.
        /// </summary>
        public FloorDef GetFloorByIndex(int floorIndex)
        {
            if (floorIndex < 0 || floorIndex > cropFloorDefs.Length)
            {
                return null;
            }
            return floorIndex == 0 ? loungeFloorDef : cropFloorDefs[floorIndex - 1];
        }

        public FloorDef GetFloorDefByIndex(int floorIndex)
        {
            return GetFloorByIndex(floorIndex);
        }

        /// <summary>
        /// The floor's index, or -1 for an id that is not a floor of this garden.
        /// </summary>
        public int GetFloorIndex(string floorId)
        {
            if (loungeFloorDef.defId == floorId)
            {
                return 0;
            }
            int index = Array.FindIndex(cropFloorDefs, def => def.defId == floorId);
            return index < 0 ? -1 : index + 1;
        }

        public FloorDef GetFloorDefById(string floorId)
        {
            int index = GetFloorIndex(floorId);
            return index < 0 ? null : GetFloorByIndex(index);
        }
    }

    /// <summary>
    /// A floor of a garden. A crop floor's id is the id of the crop it grows.
    /// </summary>
    public abstract class FloorDef
    {
        public string defId;

        public string GetStaffPlacementId(int staffIndex)
        {
            return "PlacementStaff" + staffIndex;
        }

        /// <summary>
        /// The id of the item box the floor's coins drop into.
        /// </summary>
        public string GetItemBoxId()
        {
            return defId + "ItemBox";
        }
    }

    public class LoungeFloorDef : FloorDef
    {
        public LoungeFloorDef()
        {
            defId = nameof(LoungeFloorDef);
        }

        public static string GetExitPlacementId()
        {
            return "PlacementExit";
        }

        public static string GetInvestorPlacementId()
        {
            return "PlacementInvestor";
        }

        public static string GetMamaBearTablePlacementId()
        {
            return "PlacementMamaBearTable";
        }

        public static string GetHoneyHarvestPlacementId()
        {
            return "PlacementHoneyHarvest";
        }

        public static string GetHibernatePlacementId(int index)
        {
            return "PlacementHibernate" + index;
        }

        public static string GetAvatarPlacementId(int avatarIndex)
        {
            return "PlacementAvatar" + avatarIndex;
        }

        public static string GetMamaBearCoinSourcePlacementId()
        {
            return "PlacementMamaBearCoinSource";
        }

        public static string GetOverflowCoinPlacementId()
        {
            return "PlacementOverflowCoin";
        }
    }

    public class CropFloorDef : FloorDef
    {
        public static string GetCropPlacementId()
        {
            return "PlacementCrop";
        }

        public static string GetCropTipPlacementId()
        {
            return "PlacementCropTip";
        }

        public static string GetCropTipSourcePlacementId()
        {
            return "PlacementCropTipSource";
        }
    }
}
