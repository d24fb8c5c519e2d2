/*
 * Turns a LootChest into the text and art used to show it: a display name, a description, a
 * requirement label, an icon prefab, a sprite asset and a store product id. Each lookup first asks
 * the chest's specType and only falls back to a template found by the chest's dropType when that
 * gives nothing. Icon prefabs are built on first request and kept in static fields, so every later
 * call returns the same instance. ConsolidateChests merges chests of one kind into a single entry
 * with summed counts.
 */
using System.Collections.Generic;
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.Loot
{
	public static class LootChestExt
	{
		/// <summary>
		/// Prefab caches start null; only GetLootIconPrefab fills them, each on the first request
		/// that needs it.
		/// </summary>
		private static SkyAssetPrefab IconPrefab_Generic;
		private static SkyAssetPrefab IconPrefab_XSmall_Resource;
		private static SkyAssetPrefab IconPrefab_Small_Resource;
		private static SkyAssetPrefab IconPrefab_Small_Lootbox;
		private static SkyAssetPrefab IconPrefab_Large_Resource;
		private static SkyAssetPrefab IconPrefab_Large_Gear;
		private static SkyAssetPrefab IconPrefab_Large_Blueprint;
		private static SkyAssetPrefab IconPrefab_Small_HouseDecor;
		private static SkyAssetPrefab IconPrefab_Large_HouseDecor;
		private static SkyAssetPrefab IconPrefab_Small_Outfit;
		private static SkyAssetPrefab IconPrefab_Large_Outfit;
		private static SkyAssetPrefab IconPrefab_Large_Skin;
		private static SkyAssetPrefab IconPrefab_Large_Unit;
		private static SkyAssetPrefab IconPrefab_Large_MergeItem;
		private static SkyAssetPrefab IconPrefab_Small_MergeItem;

		public static string GetLootName(LootChest chest)
		{
			if (chest == null)
				return string.Empty;

			// The spec-type name wins when it is non-empty; the template lookups below run only as
			// a fallback.
			string lootName = chest.specType.GetName();
			if (string.IsNullOrEmpty(lootName))
			{
				switch (chest.specType)
				{
					case SpecType.LootBox:
						// dropType is used as the template id; an unknown id leaves lootName as it
						// was.
						var lootboxTemplate = LootboxTemplate.GetLootboxTemplateById(chest.dropType);
						if (lootboxTemplate != null)
						{
							lootName = lootboxTemplate.name;
						}
						break;
					case SpecType.Skin:
						var skinTemplate = SkinTemplate.GetById(chest.dropType);
						if (skinTemplate != null)
						{
							lootName = skinTemplate.name;
						}
						break;
					case SpecType.Outfit:
						var outfitTemplate = OutfitTemplate.GetById(chest.dropType);
						if (outfitTemplate != null)
						{
							lootName = outfitTemplate.name;
						}
						break;
					case SpecType.Perk:
						var perkTemplate = PerkTemplate.GetTemplateById(chest.dropType);
						if (perkTemplate != null)
						{
							lootName = perkTemplate.perkTitle;
						}
						break;
					case SpecType.MergeItem:
						var mbItemTemplate = MBItemTemplate.GetById(chest.dropType);
						if (mbItemTemplate != null)
						{
							lootName = mbItemTemplate.name;
						}
						break;
					case SpecType.HouseDecor:
						HouseDecorTemplate houseDecorTemplate = HouseDecorTemplate.GetById(chest.dropType);
						// A missing template is treated as Unknown, so it gets the generic decor
						// label rather than no name.
						HouseDecorSubType decorSubType = houseDecorTemplate != null ? houseDecorTemplate.decorSubType : HouseDecorSubType.Unknown;
						switch (decorSubType)
						{
							case HouseDecorSubType.Wall:
								lootName = ScriptLocalization.HouseDecorSubType.Wall;
								break;
							case HouseDecorSubType.Floor:
								lootName = ScriptLocalization.HouseDecorSubType.Floor;
								break;
							default:
								lootName = ScriptLocalization.House.Decor;
								break;
						}
						break;
				}

				// The warning is only logged; the empty or null name is still returned to the
				// caller.
				if (string.IsNullOrEmpty(lootName))
				{
					SkyDebug.LogWarning("[LootChestExt].GetLootName Unsupported SpecType: " + chest.specType);
				}
			}

			return lootName;
		}

		public static string GetLootDescription(LootChest chest)
		{
			if (chest == null)
				return string.Empty;

			string lootDescription = chest.specType.GetDescription();
			if (string.IsNullOrEmpty(lootDescription))
			{
				switch (chest.specType)
				{
					case SpecType.LootBox:
						var lootboxTemplate = LootboxTemplate.GetLootboxTemplateById(chest.dropType);
						if (lootboxTemplate != null)
						{
							// The loot box text is formatted with the template's numLootRolls, and
							// the resulting StringParamLoc is stored in the string variable.
							lootDescription = new StringParamLoc(I2.Loc.ScriptLocalization.SpecType.LootboxDesc, lootboxTemplate.numLootRolls);
						}
						break;
					case SpecType.Outfit:
						lootDescription = ScriptLocalization.Outfit.Desc;
						break;
					case SpecType.Skin:
						var skinTemplate = SkinTemplate.GetById(chest.dropType);
						// A missing template is not a PetSkinTemplate either, so an unknown skin
						// id falls to the else branch and still gets a description.
						if (skinTemplate is PetSkinTemplate)
						{
							lootDescription = ScriptLocalization.Pet_Event.SkinDesc;
						}
						else
						{
							lootDescription = ScriptLocalization.Skin_MamaBear.Desc;
						}
						break;
					case SpecType.Perk:
						var perkTemplate = PerkTemplate.GetTemplateById(chest.dropType);
						if (perkTemplate != null)
						{
							lootDescription = perkTemplate.perkDes;
						}
						break;
					case SpecType.MergeItem:
						lootDescription = ScriptLocalization.Merge_Items.Desc;
						break;
					case SpecType.HouseDecor:
						HouseDecorTemplate houseDecorTemplate = HouseDecorTemplate.GetById(chest.dropType);
						HouseDecorSubType decorSubType = houseDecorTemplate != null ? houseDecorTemplate.decorSubType : HouseDecorSubType.Unknown;
						switch (decorSubType)
						{
							// Wall and Floor share one description key; every other subtype,
							// including Unknown, uses the decor key.
							case HouseDecorSubType.Wall:
							case HouseDecorSubType.Floor:
								lootDescription = new StringParamLoc("House/BackgroundDesc");
								break;

							default:
								lootDescription = new StringParamLoc("House/DecorDesc");
								break;
						}
						break;
				}

				if (string.IsNullOrEmpty(lootDescription))
				{
					SkyDebug.LogWarning("[LootChestExt].GetLootDescription Unsupported SpecType: " + chest.specType);
				}
			}

			return lootDescription;
		}

		public static bool IsSameType(LootChest chest, LootChest other)
		{
			// Either chest being null gives false, so two nulls are not the same type.
			if (chest == null || other == null)
				return false;

			// dropCount is not compared, so chests that differ only in how many they drop count as
			// the same type.
			return chest.specType == other.specType &&
				chest.dropType == other.dropType &&
				chest.dropLvl == other.dropLvl;
		}

		public static StringParamLoc GetRequirementString(LootChest req)
		{
			// Null maps to a null string converted to StringParamLoc; every spec type except
			// QuestCompleted gets the empty string.
			if (req == null)
				return (string)null;

			if (req.specType == SpecType.QuestCompleted)
			{
				return new StringParamLoc(ScriptLocalization.Requirement.QuestCompleted);
			}

			return string.Empty;
		}

		public static SkyAssetPrefab GetLootIconPrefab(LootChest chest, ChestIconType iconType)
		{
			if (chest == null)
				return null;
			
			// Cases cascade downward through goto: XSmall_Resource falls into Small, and Small
			// falls into Large. For example, a Gear chest asked for at XSmall_Resource is not a
			// resource, has no Small entry, and ends up returning Icon_Large_Gear.
			switch (iconType)
			{
				case ChestIconType.XSmall_Resource:
					if (chest.specType.IsLootBoxKey() ||
						 chest.specType.IsResource() ||
						 chest.specType.IsFestivalResource() ||
						 chest.specType.IsMergeResource() ||
						 chest.specType.IsMergeCurrency())
					{
						// The ?? assignment creates the prefab once and stores it, so later calls
						// reuse that instance.
						return IconPrefab_XSmall_Resource ?? (IconPrefab_XSmall_Resource = new SkyAssetPrefab(AssetLoadType.Resource, "chests/prefabs", "Icon_XSmall_Resource"));
					}
					goto case ChestIconType.Small;

				case ChestIconType.Small:
					if (chest.specType.IsLootBoxKey() ||
						 chest.specType.IsResource() ||
						 chest.specType.IsFestivalResource() ||
						 chest.specType.IsMergeResource() ||
						 chest.specType.IsMergeCurrency())
					{
						return IconPrefab_Small_Resource ?? (IconPrefab_Small_Resource = new SkyAssetPrefab(AssetLoadType.Resource, "chests/prefabs", "Icon_Small_Resource"));
					}
					// Only these four types have a small-specific prefab; any other type drops
					// through to the large icon.
					switch (chest.specType)
					{
						case SpecType.LootBox:
							return IconPrefab_Small_Lootbox ?? (IconPrefab_Small_Lootbox = new SkyAssetPrefab(AssetLoadType.Resource, "meta/lootbox/prefabs", "Icon_Small_Lootbox"));
						case SpecType.HouseDecor:
							return IconPrefab_Small_HouseDecor ?? (IconPrefab_Small_HouseDecor = new SkyAssetPrefab(AssetLoadType.Resource, "housegame/ui/prefabs", "Icon_Small_HouseDecor"));
						case SpecType.Outfit:
							return IconPrefab_Small_Outfit ?? (IconPrefab_Small_Outfit = new SkyAssetPrefab(AssetLoadType.Resource, "outfit/ui/prefabs", "Icon_Small_Outfit"));
						case SpecType.MergeItem:
							return IconPrefab_Small_MergeItem ?? (IconPrefab_Small_MergeItem = new SkyAssetPrefab(AssetLoadType.Resource, "event/merge/shared/prefabs", "Icon_Small_MergeItem"));
					}
					goto case ChestIconType.Large;

				case ChestIconType.Large:
					// Any resource-like type has already returned in the XSmall or Small cases, so
					// the resource checks here matter only when Large is asked for directly.
					if (chest.specType.IsLootBoxKey())
					{
						// Key chests take their icon from the loot box template that the key maps
						// to; if no template is found, the result is null.
						var boxTemplate = LootboxTemplate.GetLootboxTemplateById(chest.specType.KeyToLootboxTemplateId());
						return boxTemplate?.largeIconPrefab;
					}
					if (chest.specType.IsResource() ||
						 chest.specType.IsFestivalResource() ||
						 chest.specType.IsMergeResource() ||
						 chest.specType.IsMergeCurrency())
					{
						return IconPrefab_Large_Resource ?? (IconPrefab_Large_Resource = new SkyAssetPrefab(AssetLoadType.Resource, "chests/prefabs", "Icon_Large_Resource"));
					}
					if (chest.specType == SpecType.Perk)
					{
						return IconPrefab_Generic ?? (IconPrefab_Generic = new SkyAssetPrefab(AssetLoadType.Resource, "chests/prefabs", "Icon_Generic"));
					}
					switch (chest.specType)
					{
						case SpecType.Gear:
							return IconPrefab_Large_Gear ?? (IconPrefab_Large_Gear = new SkyAssetPrefab(AssetLoadType.Resource, "gardengame/gear/ui/prefabs", "Icon_Large_Gear"));
						case SpecType.BluePrint:
							return IconPrefab_Large_Blueprint ?? (IconPrefab_Large_Blueprint = new SkyAssetPrefab(AssetLoadType.Resource, "gardengame/gear/ui/prefabs", "Icon_Large_Blueprint"));
						case SpecType.HouseDecor:
							return IconPrefab_Large_HouseDecor ?? (IconPrefab_Large_HouseDecor = new SkyAssetPrefab(AssetLoadType.Resource, "housegame/ui/prefabs", "Icon_Large_HouseDecor"));
						case SpecType.LootBox:
							var lootboxTemplate = LootboxTemplate.GetLootboxTemplateById(chest.dropType);
							// A guaranteed loot box uses its own prefab instead of the template's
							// large icon.
							if (lootboxTemplate is GuaranteedLootboxTemplate)
							{
								return (lootboxTemplate as GuaranteedLootboxTemplate).guaranteedPrefab;
							}
							return lootboxTemplate?.largeIconPrefab;
						case SpecType.Outfit:
							return IconPrefab_Large_Outfit ?? (IconPrefab_Large_Outfit = new SkyAssetPrefab(AssetLoadType.Resource, "outfit/ui/prefabs", "Icon_Large_Outfit"));
						case SpecType.Skin:
							return IconPrefab_Large_Skin ?? (IconPrefab_Large_Skin = new SkyAssetPrefab(AssetLoadType.Resource, "units/shared/prefabs", "Icon_Large_Skin"));
						case SpecType.Unit:
							return IconPrefab_Large_Unit ?? (IconPrefab_Large_Unit = new SkyAssetPrefab(AssetLoadType.Resource, "units/shared/prefabs", "Icon_Large_Unit"));
						case SpecType.MergeItem:
							return IconPrefab_Large_MergeItem ?? (IconPrefab_Large_MergeItem = new SkyAssetPrefab(AssetLoadType.Resource, "event/merge/shared/prefabs", "Icon_Large_MergeItem"));
					}
					// Types with no large icon, and icon types not listed here, leave the switch
					// and return null.
					break;
			}

			return null;
		}

		public static SkyAssetSprite GetSpriteAsset(LootChest chest, ChestIconType iconType)
		{
			if (chest == null)
				return null;
			
			// The spec-type lookup goes first; only MergeItem falls back to a template, using the
			// item's iconSprite.
			var spriteAsset = chest.specType.GetSpriteAssetByIconType(iconType);
			
			if (spriteAsset == null && chest.specType == SpecType.MergeItem)
			{
				var mbItemTemplate = MBItemTemplate.GetById(chest.dropType);
				if (mbItemTemplate != null)
				{
					spriteAsset = mbItemTemplate.iconSprite;
				}
			}
			return spriteAsset;
		}

		public static string GetIAPProductId(LootChest chest)
		{
			// Only MonetizationIAP chests carry a product id; any other type returns null.
			if (chest.specType != SpecType.MonetizationIAP)
				return null;
			// On Android the id comes from prop2, and on every other platform from prop1.
			if (Application.platform == RuntimePlatform.Android)
			{
				return chest.prop2;
			}
			else
			{
				return chest.prop1;
			}
		}
		/// <summary>
		/// Returns null for a null sequence and an empty list for an empty one. Each distinct kind
		/// is added once as a new LootChest built from the first chest of that kind, and later
		/// matches add their dropCount into that entry. For example, three matching chests with
		/// counts 2, 3 and 5 become one entry with count 10. Each chest is checked against every
		/// entry so far, so the work grows with the number of chests times the number of kinds.
		/// </summary>
		public static List<LootChest> ConsolidateChests(IEnumerable<LootChest> chests)
		{
			if (chests == null)
				return null;

			var consolidated = new List<LootChest>();
			foreach (var chest in chests)
			{
				var found = false;
				foreach (var existing in consolidated)
				{
					// The first entry that matches takes the count, and the inner loop stops
					// there.
					if (chest.IsSameType(existing))
					{
						existing.dropCount += chest.dropCount;
						found = true;
						break;
					}
				}
				if (!found)
				{
					consolidated.Add(new LootChest(chest));
				}
			}

			return consolidated;
		}

		/// <summary>
		/// The static initializer runs once for the class, so every reader shares this one chest,
		/// and a change made through it is seen by all users.
		/// </summary>
		static public LootChest ChestWatchAds = LootChest.ChestWatchAd(1);
	}
}
