/*
 * Static helpers that turn gear perk loot entries into localized description strings, map drop
 * spec types to gear rarity tiers, and total gear bonuses and scores. A perk description picks a
 * key prefix and extra parameters by spec type, and shows the perk value as a rounded percent.
 * Perk totals treat each avatar's equipped gear as a multiplier and combine the four avatars
 * additively over a base of one. Gear and rarity scores add the two best entries in each of the
 * three slots. The only static field is the slot list, which the code only reads.
 */
using System.Collections.Generic;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using UnityEngine;
using Avatar = Miraren.AdorableGarden.Model.Avatar;

namespace Miraren.Util
{
	public class GearUtil
	{
		/// <summary>
		/// Returns null for spec types that are not gear perks. Otherwise the key is "Gear/" or
		/// "Outfit/" plus the spec type name. The parameters follow the key in the order the
		/// localized text expects: the value alone, a name then the value, or the value then the
		/// worker category.
		/// </summary>
		public static StringParamLoc GetGearPerkDescription(LootChest perk)
		{
			if (!SpecTypeExt.IsGearPerk(perk.specType))
			{
				return null;
			}
			StringParamLoc stringParamLoc = null;
			switch (perk.specType)
			{
			default:
				stringParamLoc = new StringParamLoc($"Gear/{perk.specType}", GetGearPerkValue(perk));
				break;
			case SpecType.gold_general_bonus:
				stringParamLoc = new StringParamLoc($"Outfit/{perk.specType}", GetGearPerkValue(perk));
				break;
			case SpecType.global_input_bonus:
			case SpecType.craft_bonus:
			case SpecType.sell_bonus:
			{
				// dropLvl holds a chapter index for these spec types, and dropType holds a crop or
				// unit id in the cases below.
				ChapterTemplate chapterByIndex = ChapterTemplate.GetChapterByIndex((int)perk.dropLvl);
				stringParamLoc = new StringParamLoc($"Outfit/{perk.specType}", chapterByIndex.name, GetGearPerkValue(perk));
				break;
			}
			case SpecType.crop_input_bonus:
			{
				CropTemplate cropById = CropTemplate.GetCropById(perk.dropType);
				stringParamLoc = new StringParamLoc($"Outfit/{perk.specType}", cropById.name, GetGearPerkValue(perk));
				break;
			}
			case SpecType.worker_kind_bonus:
			case SpecType.worker_fun_bonus:
			case SpecType.worker_wise_bonus:
			{
				UnitTemplate unitById = UnitTemplate.GetUnitById(perk.dropType);
				stringParamLoc = new StringParamLoc($"Outfit/{perk.specType}", unitById.name, GetGearPerkValue(perk));
				break;
			}
			case SpecType.global_office_bonus:
			case SpecType.global_mining_bonus:
			case SpecType.global_resource_bonus:
			case SpecType.global_cooking_bonus:
			case SpecType.global_train_bonus:
				stringParamLoc = new StringParamLoc($"Gear/{perk.specType}", GetGearPerkValue(perk), GetWorkerType(perk));
				break;
			}
			return stringParamLoc;
		}

		public static StringParamLoc PerkValueToString(IdleNum value)
		{
			// The stored value is a fraction, so it is scaled to a whole percent. For example,
			// 0.157 becomes 15.7 and rounds to 16.
			int v = Mathf.RoundToInt((float)(double)value * 100f);
			return new StringParamLoc(ScriptLocalization.Common.AddPercent, v);
		}

		private static StringParamLoc GetGearPerkValue(LootChest perk)
		{
			if (!SpecTypeExt.IsGearPerk(perk.specType))
			{
				return null;
			}
			return PerkValueToString(perk.dropCount);
		}

		/// <summary>
		/// prop1 is compared with the enum names as strings. Any other text, null included, throws,
		/// so this is only reached for the global_*_bonus cases.
		/// </summary>
		private static StringParamLoc GetWorkerType(LootChest perk)
		{
			if (!SpecTypeExt.IsGearPerk(perk.specType))
			{
				return null;
			}
			if (perk.prop1 == StaffCategory.Wise.ToString())
			{
				return new StringParamLoc(ScriptLocalization.StaffCategory.Wise);
			}
			if (perk.prop1 == StaffCategory.Kind.ToString())
			{
				return new StringParamLoc(ScriptLocalization.StaffCategory.Kind);
			}
			if (perk.prop1 == StaffCategory.Fun.ToString())
			{
				return new StringParamLoc(ScriptLocalization.StaffCategory.Fun);
			}
			if (perk.prop1 == StaffCategory.None.ToString())
			{
				return new StringParamLoc(ScriptLocalization.StaffCategory.None);
			}
			throw new UnityException("[GearUtil].GetWorkerType unsupported prop1: " + perk.prop1);
		}

		/// <summary>
		/// Spec types that are not listed here fall back to dull.
		/// </summary>
		public static GearRarity SpecTypeToGearRarity(SpecType specType)
		{
			GearRarity result = GearRarity.dull;
			switch (specType)
			{
			case SpecType.season_gear_a_drop:
			case SpecType.storyline_gear_a_drop:
				result = GearRarity.copper;
				break;
			case SpecType.season_gear_b_drop:
			case SpecType.storyline_gear_b_drop:
				result = GearRarity.silver;
				break;
			case SpecType.season_gear_c_drop:
			case SpecType.storyline_gear_c_drop:
				result = GearRarity.gold;
				break;
			case SpecType.season_gear_d_drop:
			case SpecType.challenge_gear_d_drop:
			case SpecType.storyline_gear_d_drop:
				result = GearRarity.jade;
				break;
			}
			return result;
		}

		/// <summary>
		/// Only avatar indices 2 and 3 are read, and entries that are not neighbor avatars add
		/// nothing. The additive bonuses are summed from zero.
		/// </summary>
		public static IdleNum GetNeighborOutfitCoinAdditiveMul(GardenGame gardenGame)
		{
			IdleNum result = IdleNum.zero;
			for (int i = 2; i < 4; i++)
			{
				Avatar avatar = gardenGame.avatarManager.GetByIndex(i);
				if (avatar != null && avatar is NeighborAvatar)
				{
					NeighborAvatar neighborAvatar = avatar as NeighborAvatar;
					result += neighborAvatar.neighborProfitBonusAdditive;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns zero unless every gate passes: the pass exists and is active, the premium level
		/// is at least 2, the available legendary gardener is the battle pass guest, and the guest
		/// still has time left.
		/// </summary>
		public static IdleNum GetBattlePassGuestGlobalProfitAdditiveMul(GardenGame gardenGame)
		{
			IdleNum result = IdleNum.zero;
			BattlePassDef battlePass = BattlePassDef.GetById(gardenGame.battlePassManager.battlePassId);
			if (battlePass == null || !battlePass.IsActive() || gardenGame.battlePassManager.GetPremiumLvl(true) < 2)
			{
				return result;
			}
			string legendaryGardenerId = gardenGame.GetAvailableLegendaryGardeners();
			if (legendaryGardenerId != gardenGame.avatarManager.bpGuestId)
			{
				return result;
			}
			if (gardenGame.avatarManager.invBPGuestUntil.GetSecLeft() <= 0f)
			{
				return result;
			}
			if (!(UnitTemplate.GetUnitById(legendaryGardenerId) is StaffUnitTemplate staffUnitTemplate) || staffUnitTemplate.staffBonuses == null)
			{
				return result;
			}
			// Only the first event_priority_coin bonus counts, and its dropCount is returned as
			// is.
			foreach (LootChest staffBonus in staffUnitTemplate.staffBonuses)
			{
				if (staffBonus.specType == SpecType.event_priority_coin)
				{
					return staffBonus.dropCount;
				}
			}
			return result;
		}

		public static IdleNum GetGearPerkValue(GardenGame gardenGame, SpecType specType, string prop1)
		{
			// Each avatar's value is a multiplier that starts at one, so subtracting one leaves
			// its bonus part. The four bonus parts are summed and one is added back. For example,
			// 1.2, 1.0, 1.1 and 1.0 give 0.2 + 0 + 0.1 + 0 + 1 = 1.3, not their product 1.32.
			return IdleNum.zero + (GetGearPerkValueByAvatar(gardenGame, specType, prop1, 0) - IdleNum.one) + (GetGearPerkValueByAvatar(gardenGame, specType, prop1, 1) - IdleNum.one) + (GetGearPerkValueByAvatar(gardenGame, specType, prop1, 2) - IdleNum.one) + (GetGearPerkValueByAvatar(gardenGame, specType, prop1, 3) - IdleNum.one) + IdleNum.one;
		}

		/// <summary>
		/// The slots that are checked on each avatar, and the order in which they are checked.
		/// </summary>
		private static GearSlot[] gearSlots = new GearSlot[3]
		{
			GearSlot.weapon,
			GearSlot.clothe,
			GearSlot.halo
		};

		/// <summary>
		/// A missing avatar returns exactly one, so it adds nothing to the four-avatar total.
		/// Neighbor avatars resolve their own gear, while other avatars look up gear ids through
		/// the gear manager.
		/// </summary>
		public static IdleNum GetGearPerkValueByAvatar(GardenGame gardenGame, SpecType specType, string prop1, int avatarIndex)
		{
			IdleNum result = IdleNum.one;
			Avatar avatar = gardenGame.avatarManager.GetByIndex(avatarIndex);
			if (avatar == null)
			{
				return result;
			}
			GearSlot[] array = gearSlots;
			for (int i = 0; i < array.Length; i++)
			{
				GearSlot slot = array[i];
				Gear gear = null;
				gear = ((!(avatar is NeighborAvatar)) ? gardenGame.gearManager.GetGear(avatar.GetGearIdBySlot(slot)) : ((NeighborAvatar)avatar).GetGearBySlot(gardenGame, slot));
				if (gear == null)
				{
					continue;
				}
				GearTemplate template = GearTemplate.GetById(gear.templateId);
				if (template == null)
				{
					continue;
				}
				// global_charge reads the primary effect at the gear's level. Every other spec
				// type sums the secondary effects whose spec type and prop1 both match.
				if (specType == SpecType.global_charge)
				{
					LootChest primaryEfx = template.GetPrimaryEfx(gear.lvl);
					result += primaryEfx.dropCount;
					continue;
				}
				if (template.secondaryEfx == null)
				{
					continue;
				}
				foreach (LootChest item in template.secondaryEfx)
				{
					if (item.specType == specType && item.prop1 == prop1)
					{
						result += item.dropCount;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Each slot adds its two highest-scoring gears, so at most six gears count.
		/// </summary>
		public static IdleNum GetGearScore(GearManager gearManager)
		{
			return GetGearScoreBySlot(gearManager, GearSlot.weapon) + GetGearScoreBySlot(gearManager, GearSlot.clothe) + GetGearScoreBySlot(gearManager, GearSlot.halo);
		}

		/// <summary>
		/// Returns zero for null gear or an unknown template, rather than failing.
		/// </summary>
		public static IdleNum GetGearScore(Gear gear)
		{
			if (gear == null)
			{
				return IdleNum.zero;
			}
			GearTemplate template = GearTemplate.GetById(gear.templateId);
			if (template == null)
			{
				return IdleNum.zero;
			}
			return template.GetPrimaryEfxMul(gear.lvl);
		}

		/// <summary>
		/// Keeps the two best scores. When a new score beats either one, it replaces the smaller of
		/// the two. For example, scores 3, 5, 4: 3 goes into B, 5 goes into A because A (0) &lt; B
		/// (3), and 4 replaces B because A (5) is not less than B (3). The total is 9.
		/// </summary>
		private static IdleNum GetGearScoreBySlot(GearManager gearManager, GearSlot slot)
		{
			List<long> gidsBySlot = gearManager.GetGidsBySlot(slot);
			if (gidsBySlot == null)
			{
				return IdleNum.zero;
			}
			IdleNum topScoreA = IdleNum.zero;
			IdleNum topScoreB = IdleNum.zero;
			for (int i = 0; i < gidsBySlot.Count; i++)
			{
				Gear gear = gearManager.GetGear(gidsBySlot[i]);
				if (gear != null)
				{
					GearTemplate template = GearTemplate.GetById(gear.templateId);
					IdleNum primaryEfxMul = template.GetPrimaryEfxMul(gear.lvl);
					if (primaryEfxMul > topScoreA || primaryEfxMul > topScoreB)
					{
						if (topScoreA < topScoreB)
						{
							topScoreA = primaryEfxMul;
						}
						else
						{
							topScoreB = primaryEfxMul;
						}
					}
				}
			}
			return topScoreA + topScoreB;
		}

		public static double GetGearRarityScore(GearManager gearManager)
		{
			return GetGearRarityScoreBySlot(gearManager, GearSlot.weapon) + GetGearRarityScoreBySlot(gearManager, GearSlot.clothe) + GetGearRarityScoreBySlot(gearManager, GearSlot.halo);
		}

		/// <summary>
		/// Uses the same keep-the-top-two scheme as the gear score, applied to rarity scores
		/// instead of primary effect multipliers.
		/// </summary>
		private static double GetGearRarityScoreBySlot(GearManager gearManager, GearSlot slot)
		{
			List<long> gidsBySlot = gearManager.GetGidsBySlot(slot);
			if (gidsBySlot == null)
			{
				return 0.0;
			}
			double topRarityA = 0.0;
			double topRarityB = 0.0;
			for (int i = 0; i < gidsBySlot.Count; i++)
			{
				Gear gear = gearManager.GetGear(gidsBySlot[i]);
				if (gear != null)
				{
					GearTemplate template = GearTemplate.GetById(gear.templateId);
					double rarityScore = template.rarity.ToRarityScore();
					if (rarityScore > topRarityA || rarityScore > topRarityB)
					{
						if (topRarityA < topRarityB)
						{
							topRarityA = rarityScore;
						}
						else
						{
							topRarityB = rarityScore;
						}
					}
				}
			}
			return topRarityA + topRarityB;
		}
	}
}
