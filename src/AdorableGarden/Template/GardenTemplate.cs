using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a garden: the lounge (floor 0) with its crop floors stacked above it
    /// (floor i is cropFloorDefs[i - 1]).
    /// </summary>
    public partial class GardenTemplate : TemplateBase<GardenTemplate>
    {
        /// <summary>
        /// The highest level a floor of the garden reaches; the value is that level.
        /// </summary>
        public enum GardenMaxLvlType
        {
            LVL_25 = 25,
            LVL_50 = 50,
            LVL_75 = 75,
            LVL_100 = 100,
            LVL_150 = 150,
            LVL_250 = 250,
            _25 = LVL_25,
            _50 = LVL_50,
            _75 = LVL_75,
            _100 = LVL_100,
            _150 = LVL_150,
            _250 = LVL_250,
        }

        public GardenMaxLvlType gardenMaxLvlType = GardenMaxLvlType.LVL_25;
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

        /// <summary>
        /// The floor whose item box has the id, or null.
        /// </summary>
        public FloorDef GetFloorDefByItemBoxId(string itemBoxId)
        {
            for (int i = 0; i < GetNumFloors(); i++)
            {
                FloorDef floorDef = GetFloorByIndex(i);
                if (floorDef.itemBoxDef != null && floorDef.itemBoxDef.itemBoxId == itemBoxId)
                {
                    return floorDef;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A floor of a garden. A crop floor's id is the id of the crop it grows.
    /// </summary>
    public abstract partial class FloorDef
    {
        public string defId;
        public ItemBoxDef itemBoxDef;
        /// <summary>
        /// Unlocking costs unlockCost x the difficulty multiplier; the level-n upgrade costs costCoeff x costPowBase^n before it.
        /// </summary>
        public IdleNum unlockCost = IdleNum.zero;
        public IdleNum costCoeff = IdleNum.one;
        public IdleNum costPowBase = IdleNum.one;

        public IdleNum GetUnlockCost(IdleNum difficultyCostMul)
        {
            return (unlockCost * difficultyCostMul).RoundBelow1K();
        }

        public IdleNum GetBaseCostAtLvl(int lvl)
        {
            return costCoeff * Miraren.Util.IdleNumUtil.Pow(costPowBase, lvl);
        }

        /// <summary>
        /// Every perk the floor offers, by kind; null when it offers none.
        /// </summary>
        public abstract PerkDef[] GetAllPerkDefs();

        /// <summary>
        /// The floor's perks of one kind, in upgrade order (a perk's index is its level).
        /// </summary>
        public PerkDef[] GetPerkDefBySpecType(SpecType specType)
        {
            List<PerkDef> perkDefs = new List<PerkDef>();
            foreach (PerkDef perkDef in GetAllPerkDefs() ?? new PerkDef[0])
            {
                if (perkDef.perk.specType == specType)
                {
                    perkDefs.Add(perkDef);
                }
            }
            return perkDefs.ToArray();
        }

        protected static PerkDef[] Concat(params PerkDef[][] perkDefs)
        {
            List<PerkDef> all = new List<PerkDef>();
            foreach (PerkDef[] defs in perkDefs)
            {
                if (defs != null)
                {
                    all.AddRange(defs);
                }
            }
            return all.Count > 0 ? all.ToArray() : null;
        }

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

    public partial class LoungeFloorDef : FloorDef
    {
        public PerkDef[] perkDefsMvSpd = new PerkDef[0];
        public PerkDef[] perkDefMaxCoins = new PerkDef[0];
        /// <summary>
        /// The little bear that visits the garden, and how many visit at once.
        /// </summary>
        public string littleBearId;
        public int maxLittleBears;

        public override PerkDef[] GetAllPerkDefs() => Concat(perkDefsMvSpd, perkDefMaxCoins);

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

    public partial class CropFloorDef : FloorDef
    {
        /// <summary>
        /// A harvest at level n is worth valueCoeff x valuePowBase^n (valuePowBaseAlt under the easier-stage config).
        /// </summary>
        public IdleNum valueCoeff = IdleNum.one;
        public IdleNum valuePowBase = IdleNum.one;
        public IdleNum valuePowBaseAlt = IdleNum.one;
        public float baseHarvestSec = 1f;
        public PerkDef[] perkDefsHarvestSpd = new PerkDef[0];
        public PerkDef[] perkDefsValue = new PerkDef[0];
        public PerkDef[] perkDefsStaff = new PerkDef[0];

        public override PerkDef[] GetAllPerkDefs() => Concat(perkDefsHarvestSpd, perkDefsValue, perkDefsStaff);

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
