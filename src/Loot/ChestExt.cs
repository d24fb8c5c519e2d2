/*
 * Turns loot chest entries (a specType, a dropType id and a dropCount) into display text, names,
 * sprites, owned counts and requirement checks, and merges lists of them. Most methods switch on
 * chest.specType, look the dropType up in template data and build localized text with
 * StringParamLoc, using sprite tokens from TextUtil.TextSprites. Bonus text goes through
 * GetBonusChestDropCount and GetCountText, which format the current value and, when a next-level
 * chest gains over it, a colored "(+gain)" suffix. IsAllRequirementMet reuses
 * GetUnlockRequirementShortString to say what is missing. The class keeps no state between calls,
 * and most unhandled types log a warning and return an empty string.
 */
using System.Collections.Generic;

using Miraren.TravellersCafe;
using Miraren.Util;
using UnityEngine;

namespace Miraren.Loot
{
	public static class ChestExt
	{
		/// <summary>
		/// Separator placed between the current value and the colored next-level gain in
		/// GetBonusChestDropCount.
		/// </summary>
		private const string WhiteSpace = " ";
		
		/// <summary>
		/// Picks how GetCountText renders a SkyNum: rounded integer, up to two decimals, or the
		/// value times 100 as a whole number.
		/// </summary>
		private enum DropCountType
		{
			Integer,
			Float,
			Percent,
		}

		/// <summary>
		/// Non-extension overload that has no next level to compare with, so the bonus shows only
		/// the chest's own value with no "(+…)" part.
		/// </summary>
		public static string GetBonusString(LootData.Chest chest)
		{
			return chest.GetBonusString(null);
		}

		/// <summary>
		/// Maps each specType to a localization key and its parameters. Cases that call
		/// GetBonusChestDropCount show the gain toward nextLvlChest, colored with nextLvlColor or
		/// the default green. The ads, pet and staff cases format dropCount themselves and ignore
		/// nextLvlChest and nextLvlColor. A null chest gives an empty string.
		/// </summary>
		public static string GetBonusString(this LootData.Chest chest, LootData.Chest nextLvlChest, Color? nextLvlColor = null)
		{
			if (chest == null)
				return string.Empty;
			
			var textSpriteData = Util.TextUtil.TextSprites;
			
			switch (chest.specType)
			{
				case SpecType.Stars:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/STARS",
						textSpriteData.Star, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				case SpecType.AcornTipsPercentMax:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_MAX_TIPS_ACORN",
						textSpriteData.Acorn, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				case SpecType.FlourTipsPercentMax:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_MAX_TIPS_FLOUR",
						textSpriteData.Flour, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				case SpecType.AcornTipsPercent:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_TIPS_ACORN",
						textSpriteData.Acorn, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				case SpecType.FlourTipsPercent:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_TIPS_FLOUR",
						textSpriteData.Flour, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));

				case SpecType.AcornPerBake:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_PER_USE_ACORN",
						textSpriteData.Acorn, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				case SpecType.FlourPerBake:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_PER_USE_FLOUR",
						textSpriteData.Flour, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));

				case SpecType.Perk_Bakery_BakeCost:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_BAKE_COST",
						textSpriteData.Flour, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				// Bake quality is the one sprite case formatted as Float, so fractional values
				// such as 1.5 keep up to two decimals instead of rounding.
				case SpecType.Perk_Bakery_BakeQuality:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_BAKE_QUALITY",
						textSpriteData.Heart, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Float, nextLvlColor));
				
				// The three bread price types share one key, whose first parameter is dropType as
				// text. Percent turns a dropCount of 0.1 into "10".
				case SpecType.Perk_CafeMenu_BreadPriceAll:
				case SpecType.Perk_CafeMenu_BreadPriceType:
				case SpecType.Perk_CafeMenu_BreadPriceOne:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_PRICE_TYPE",
						chest.dropType.DropTypeToString(), chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Percent, nextLvlColor));
				
				// The recipe is looked up by dropType; if none is found, a null name is passed and
				// only the percent remains meaningful.
				case SpecType.Perk_CafeMenu_BreadPriceDish:
					var cafeRecipeData = TravellersCafe.Template.CafeRecipeData.GetRecipeById(chest.dropType);
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_PRICE_DISH",
						cafeRecipeData?.name, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Percent, nextLvlColor));
				
				case SpecType.Perk_CafeMenu_BreadPriceAllAlter:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_PRICE_ALL",
						chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Percent, nextLvlColor));
				
				case SpecType.Perk_TreasureHunt_FindTreasureQuality:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_TREASURE_HUNT_QUALITY",
						chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				case SpecType.Perk_TreasureHunt_DigCost:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_TREASURE_HUNT_COST",
						textSpriteData.Spade, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				case SpecType.Perk_Hatchery_HatchQuality:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_HATCHERY_QUALITY",
						chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				case SpecType.Perk_MaxInventoryAdd:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_INVENTORY_SPACE",
						chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				case SpecType.SpadePerDig:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_PER_USE_SPADE",
						textSpriteData.Spade, chest.GetBonusChestDropCount(nextLvlChest, DropCountType.Integer, nextLvlColor));
				
				// Only the Boost category uses the LIMITED key. Both branches pass the category's
				// own localized name, built from the dropType in the key path.
				case SpecType.SpecialSkipAdWithLimitedChoice:
					return chest.dropType == Ads.SkyAdsCategory.Boost.ToString()
						? new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_SKIP_AD_CATEGORY_LIMITED",
							new BattlePop.Localize.StringParamLoc($"SpecTypeBonus/AdCategory/{chest.dropType}"))
						: new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_SKIP_AD_CATEGORY",
							new BattlePop.Localize.StringParamLoc($"SpecTypeBonus/AdCategory/{chest.dropType}"));
				
				// dropCount is a fraction: 0.25 becomes 100 × 0.25 = 25, shown as "-25%".
				case SpecType.IAP_OfferPetDiscount:
					var pet = TravellersCafe.Template.RoomData.GetRoomByTemplateId(chest.dropType);
					var percentMinus = ((Numeric.SkyNum)100 * chest.dropCount).RoundToInt();
					return new BattlePop.Localize.StringParamLoc("IAP/Offer/Pet/Des", pet.name, $"{-percentMinus}%");
				
				// Token_Unlock shares this branch, so both types show the same before-and-after
				// multiplier text.
				case SpecType.Token_Unlock:
				case SpecType.SpecialAdsAdditiveBonusMul:
					var adsAdditiveMul = Numeric.SkyNum.One;
					// The base multiplier depends on dropType: two categories read their
					// multipliers from core game settings, Bakery_Boost uses 2, and any other
					// category keeps 1. The key then gets the base and the base plus dropCount,
					// e.g. 2 and 2 + 1 = 3.
					if (chest.dropType == Ads.SkyAdsCategory.Crop_Mana.ToString())
					{
						adsAdditiveMul = TravellersCafe.Template.CoreGameSettings.GetSettings().acornTipsMulOnAds;
					}
					else if (chest.dropType == Ads.SkyAdsCategory.Creafting_Flour.ToString())
					{
						adsAdditiveMul = TravellersCafe.Template.CoreGameSettings.GetSettings().flourTipsMulOnAds;
					}
					else if (chest.dropType == Ads.SkyAdsCategory.Bakery_Boost.ToString())
					{
						adsAdditiveMul = (Numeric.SkyNum)2d;
					}
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_ADS_CATEGORY_ADDITIVE_MUL",
						new BattlePop.Localize.StringParamLoc($"SpecTypeBonus/AdCategory/{chest.dropType}"), 
						adsAdditiveMul, adsAdditiveMul + chest.dropCount);
				
				// dropCount is rounded and 1 is added, so a dropCount of 2 gives 3. The key
				// receives that value times 1000 and the value itself.
				case SpecType.Perk_BakeryMaxBakeTimes_Additive:
					var maxBakeTimesAdditive = 1 + chest.dropCount.RoundToInt();
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_MAX_BAKE_TIMES_ADDITIVE",
						maxBakeTimesAdditive * 1000, maxBakeTimesAdditive);
				
				case SpecType.Perk_TreasureHuntMaxAutoDigTimes_Additive:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_MAX_TREASURE_HUNT_AUTO_DIG_TIMES",
						chest.dropCount.RoundToInt(), chest.dropCount.RoundToInt());
				
				// Shows the configured maximum before and after adding the rounded dropCount, e.g.
				// 3 and 3 + 2 = 5.
				case SpecType.Perk_AdsAutoPromoteTimes_Additive:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_MAX_ADS_AUTO_PROMOTE_ADDITIVE",
						Miraren.ConfigUtil.GetMaxAdsAutoPromote(), Miraren.ConfigUtil.GetMaxAdsAutoPromote() +
						chest.dropCount.RoundToInt());
				
				// The multiplier is 1 + dropCount shown as a whole percent: a dropCount of 0.5
				// gives "150%".
				case SpecType.StaffBonus_IA_RestCdAdditiveMul:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/STAFF_BONUS_REST_CD_ADDITIVE_MUL",
						((1.0 + chest.dropCount.ToDouble()) * 100.0).ToString("0") + "%");
				
				// The staff multipliers below also use 1 + dropCount. The "0" format rounds a
				// dropCount of 1 to "2", and the move-speed case keeps one decimal, so 0.5 gives
				// "1.5".
				case SpecType.StaffBonus_IA_ChefNumCookAdditiveMul:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/STAFF_BONUS_CHEF_NUM_COOK_ADDITIVE_MUL",
						(1.0 + chest.dropCount.ToDouble()).ToString("0"));
				
				case SpecType.StaffBonus_IA_WorkMoveSpeedAdditiveMul:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/STAFF_BONUS_WORK_MOVE_SPEED_ADDITIVE_MUL",
						(1.0 + chest.dropCount.ToDouble()).ToString("0.0"));
				
				case SpecType.StaffBonus_IA_AccountantPickupAdditiveMul:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/STAFF_BONUS_ACCOUNTANT_PICKUP_ADDITIVE_MUL",
						(1.0 + chest.dropCount.ToDouble()).ToString("0"));
				
				case SpecType.StaffBonus_IA_WaiterNumOrdersAdditiveMul:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/STAFF_BONUS_WAITER_NUM_ORDERS_ADDITIVE_MUL",
						(1.0 + chest.dropCount.ToDouble()).ToString("0"));
				
				case SpecType.StaffBonus_IA_AttendantAutoCheckIn:
					return new BattlePop.Localize.StringParamLoc("SpecTypeBonus/STAFF_BONUS_ATTENDANT_AUTO_CHECK_IN");
				
				// Same fraction-to-percent step as the pet offer: 0.1 becomes "-10%".
				case SpecType.PetButterflyDiscount:
					var discountPercent = ((Numeric.SkyNum)100 * chest.dropCount).RoundToInt();
					return new BattlePop.Localize.StringParamLoc("Pet/HarvestButterfly/Des", $"{-discountPercent}%");
				
				// Only the Spring and Valentine event dropTypes have text. Any other dropType logs
				// an error and returns an empty string.
				case SpecType.PetBunnyExtraMana:
					if (chest.dropType == TravellersCafe.Template.LiveEventType.Spring.ToString() ||
					    chest.dropType == TravellersCafe.Template.LiveEventType.Valentine.ToString())
					{
						return new BattlePop.Localize.StringParamLoc("Pet/HarvestBunny/Des", chest.dropCount.RoundToInt());
					}
					
					SkyDebug.LogError("[ChestExt].GetBonusString Unsupported dropType for: " + chest.specType);
					return string.Empty;
				
				default:
					SkyDebug.LogWarning("[ChestExt].GetBonusString Unsupported SpecType: " + chest.specType);
					return string.Empty;
			}
		}

		/// <summary>
		/// Gives the full sentence describing how the chest's item is unlocked. Case bodies return
		/// directly, and anything not returned, including unknown SpecialReq dropTypes, reaches the
		/// warning at the end.
		/// </summary>
		public static string GetUnlockRequirementString(this LootData.Chest chest)
		{
			if (chest == null)
				return string.Empty;
			
			var textSpriteData = Util.TextUtil.TextSprites;
			
			switch (chest.specType)
			{
				case SpecType.Stars:
					return new BattlePop.Localize.StringParamLoc("UnlockReq/STARS", textSpriteData.Star, chest.dropCount.RoundToInt());
				
				case SpecType.Room_Unlock:
					var room = TravellersCafe.Template.RoomData.GetRoomByTemplateId(chest.dropType);
					return new BattlePop.Localize.StringParamLoc("UnlockReq/ROOM", room?.name);
				
				case SpecType.Cafe_RecipeUnlock:
					var recipe = TravellersCafe.Template.CafeRecipeData.GetRecipeById(chest.dropType);
					return new BattlePop.Localize.StringParamLoc("UnlockReq/Recipe", recipe?.name);
				
				case SpecType.Decor_Unlock:
					var decor = TravellersCafe.Template.DecorData.GetDecorById(chest.dropType);
					return new BattlePop.Localize.StringParamLoc("UnlockReq/Decor", decor?.name);
				
				case SpecType.EarnCakeByTime:
				case SpecType.EarnPremium1ByTime:
					return new BattlePop.Localize.StringParamLoc("UnlockReq/EarnResource", chest.specType.ToNameString(),
						new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.IAP.BattlePassLow));
				
				// dropType is matched against fixed literal strings; a mismatch in spelling or
				// case falls through to the warning.
				case SpecType.SpecialReq:
					switch (chest.dropType)
					{
						case "Login Reward":
							return I2.Loc.ScriptLocalization.UnlockReq.LoginReward;
						case "Special Offer":
							return I2.Loc.ScriptLocalization.UnlockReq.SpecialOffer;
						case "BattlePass":
							return new BattlePop.Localize.StringParamLoc("UnlockReq/Purchase",
								new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.IAP.BattlePassLow));
					}
					break;
			}
			
			SkyDebug.LogWarning("[ChestExt].GetUnlockRequirementString Unsupported SpecType: " + chest.specType);
			return string.Empty;
		}

		/// <summary>
		/// Short form of GetUnlockRequirementString, used for missingReq in IsAllRequirementMet. It
		/// has no recipe case, so Cafe_RecipeUnlock returns an empty string and logs a warning
		/// here.
		/// </summary>
		public static string GetUnlockRequirementShortString(this LootData.Chest chest)
		{
			if (chest == null)
				return string.Empty;
			
			var textSpriteData = Util.TextUtil.TextSprites;
			
			switch (chest.specType)
			{
				case SpecType.Stars:
					return new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.UnlockReqShort.STARS, textSpriteData.Star, chest.dropCount.RoundToInt());
				
				case SpecType.Room_Unlock:
					var room = TravellersCafe.Template.RoomData.GetRoomByTemplateId(chest.dropType);
					return new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.UnlockReqShort.ROOM, room?.name);
				
				case SpecType.Decor_Unlock:
					var decor = TravellersCafe.Template.DecorData.GetDecorById(chest.dropType);
					return new BattlePop.Localize.StringParamLoc("UnlockReq/Decor", decor?.name);
				
				case SpecType.EarnCakeByTime:
				case SpecType.EarnPremium1ByTime:
					return new BattlePop.Localize.StringParamLoc("UnlockReqShort/EarnResource", chest.specType.ToNameString(),
						new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.IAP.BattlePassLow));
				
				case SpecType.SpecialReq:
					switch (chest.dropType)
					{
						case "Login Reward":
							return I2.Loc.ScriptLocalization.UnlockReqShort.LoginReward;
						case "Special Offer":
							return I2.Loc.ScriptLocalization.UnlockReqShort.SpecialOffer;
						case "BattlePass":
							return new BattlePop.Localize.StringParamLoc("UnlockReqShort/Purchase",
								I2.Loc.ScriptLocalization.IAP.BattlePassLow);
					}
					break;
			}
			
			SkyDebug.LogWarning("[ChestExt].GetUnlockRequirementString Unsupported SpecType: " + chest.specType);
			return string.Empty;
		}

		/// <summary>
		/// Gives "complete this" text for stars, room, recipe and decor chests. When specialColor
		/// is set, only the variable part (the count or the names) is wrapped in that rich-text
		/// color, not the whole sentence.
		/// </summary>
		public static string GetCompleteRequirementString(this TravellersCafe.Core.CoreGame game, LootData.Chest chest, Color? specialColor = null)
		{
			if (chest == null)
				return string.Empty;
			
			var textSpriteData = Util.TextUtil.TextSprites;
			
			switch (chest.specType)
			{
				case SpecType.Stars:
					if (specialColor != null)
					{
						return new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.CompleteReq.Stars,
							textSpriteData.Star, chest.dropCount.RoundToInt().ToRichTextColor((Color)specialColor));
					}
					return new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.CompleteReq.Stars,
						textSpriteData.Star, chest.dropCount.RoundToInt());
				
				case SpecType.Room_Unlock:
					var room = TravellersCafe.Template.RoomData.GetRoomByTemplateId(chest.dropType);
					if (specialColor != null)
					{
						return new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.CompleteReq.Room,
							((object)room?.name).ToRichTextColor((Color)specialColor));
					}
					return new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.CompleteReq.Room, room?.name);
				
				case SpecType.Cafe_RecipeUnlock:
					var recipe = TravellersCafe.Template.CafeRecipeData.GetRecipeById(chest.dropType);
					if (specialColor != null)
					{
						return new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.CompleteReq.Recipe,
							((object)recipe?.name).ToRichTextColor((Color)specialColor));
					}
					return new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.CompleteReq.Recipe, recipe?.name);
				
				case SpecType.Decor_Unlock:
					var decor = TravellersCafe.Template.DecorData.GetDecorById(chest.dropType);
					// The decor's slot id is found from the decor id and then turned into slot
					// data, so the text names both the decor and where it goes. Either name is
					// null if its lookup fails.
					var decorSlot = TravellersCafe.Template.DecorSlotData.GetDecorSlotByTemplateId(
						TravellersCafe.Template.DecorSlotData.GetDecorSlotIdByDecorId(chest.dropType));
					if (specialColor != null)
					{
						return new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.CompleteReq.Decor,
							((object)decor?.name).ToRichTextColor((Color)specialColor), ((object)decorSlot?.name).ToRichTextColor((Color)specialColor));
					}
					return new BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.CompleteReq.Decor,
						decor?.name, decorSlot?.name);
			}
			
			SkyDebug.LogWarning("[ChestExt].GetCompleteRequirementString Unsupported SpecType: " + chest.specType);
			return string.Empty;
		}

		/// <summary>
		/// Only Decor_Unlock and Staff_Unlock are checked; any other non-null chest counts as met.
		/// missingReq stays null unless a specific room or requirement is found missing, so a false
		/// result can still carry a null missingReq. game must be non-null for the two checked
		/// types.
		/// </summary>
		public static bool IsAllRequirementMet(this TravellersCafe.Core.CoreGame game, LootData.Chest itemWithRequirements, out string missingReq)
		{
			missingReq = null;
			if (itemWithRequirements == null)
				return false;

			switch (itemWithRequirements.specType)
			{
				// The room is checked before the decor's own requirements. A locked room wins even
				// if other requirements are also unmet.
				case SpecType.Decor_Unlock:
					var roomIdForDecor = TravellersCafe.Template.RoomData.GetRoomIdByDecorSlotId(
						TravellersCafe.Template.DecorSlotData.GetDecorSlotIdByDecorId(itemWithRequirements.dropType));
					if (!game.IsRoomUnlocked(roomIdForDecor))
					{
						// A room chest for the blocking room is built so the message matches the
						// short Room_Unlock wording.
						missingReq = GetUnlockRequirementShortString(
							LootData.Chest.ChestRoom(roomIdForDecor));
						return false;
					}
					var decorData = TravellersCafe.Template.DecorData.GetDecorById(itemWithRequirements.dropType);
					if (decorData != null)
					{
						// Having no requirement list means nothing beyond the room is needed.
						if (decorData.requirements == null)
							return true;

						// Stops at the first unmet requirement, so missingReq names only that one,
						// in list order.
						foreach (var requirement in decorData.requirements)
						{
							if (!game.IsUnlockRequirementMet(requirement))
							{
								missingReq = requirement.GetUnlockRequirementShortString();
								return false;
							}
						}
						return true;
					}
					// An unknown decor id is reported as not met, with no missing text.
					return false;

				case SpecType.Staff_Unlock:

					var staffUnitData = TravellersCafe.Template.UnitData.GetUnitById(itemWithRequirements.dropType) as
						TravellersCafe.Template.StaffUnitData;
					// Null both when no unit has this id and when the unit is not a StaffUnitData.
					if (staffUnitData == null)
						return false;
					
					if (!game.IsRoomUnlocked(staffUnitData.spawnRoomId))
					{
						missingReq = GetUnlockRequirementShortString(
							LootData.Chest.ChestRoom(staffUnitData.spawnRoomId));
						return false;
					}

					if (staffUnitData.unlockRequirements == null)
						return true;

					foreach (var requirement in staffUnitData.unlockRequirements)
					{
						if (!game.IsUnlockRequirementMet(requirement))
						{
							missingReq = requirement.GetUnlockRequirementShortString();
							return false;
						}
					}
					return true;

				// Types without a requirement check are treated as available.
				default:
					return true;
			}
		}

		/// <summary>
		/// Resources, event tokens, event consumables and stars use the specType's own name. Item
		/// types look up the dropType in their template table, and a shard shares the name of its
		/// unlock. An id that is not found reaches the warning and returns an empty string.
		/// </summary>
		public static string GetLootName(this LootData.Chest chest)
		{
			if (chest == null)
				return string.Empty;

			if (chest.specType.IsResource() || chest.specType.IsEventToken() || chest.specType.IsEventConsumable())
			{
				return chest.specType.ToNameString();
			}

			switch (chest.specType)
			{
				case SpecType.Stars:
					return chest.specType.ToNameString();

				case SpecType.Decor_Shard:
				case SpecType.Decor_Unlock:
					var decorData = TravellersCafe.Template.DecorData.GetDecorById(chest.dropType);
					if (decorData != null)
						return decorData.name;
					break;

				case SpecType.Skin_Shard:
				case SpecType.Skin_Unlock:
					var skinData = TravellersCafe.Template.SkinData.GetSkinDataById(chest.dropType);
					if (skinData != null)
						return skinData.name;
					break;

				case SpecType.Fairy_Shard:
					var fairyData = TravellersCafe.Template.FairyUnitData.GetById(chest.dropType);
					if (fairyData != null)
						return fairyData.name;
					break;

				case SpecType.AnyBarnItem_Shard:
				case SpecType.AnyBarnItem_Unlock:
					var barnItemData = TravellersCafe.Template.ItemData.GetItemById(chest.dropType);
					if (barnItemData != null)
						return barnItemData.name;
					break;
			}

			SkyDebug.LogWarning("[ChestExt].GetChestName Unsupported SpecType: " + chest.specType);
			return string.Empty;
		}
		
		/// <summary>
		/// Only decor chests have a secondary name: the name of the slot the decor belongs in.
		/// Every other type, or a slot that is not found, returns an empty string with no warning.
		/// </summary>
		public static string GetLootSecondaryName(this LootData.Chest chest)
		{
			if (chest == null)
				return string.Empty;
			
			switch (chest.specType)
			{
				case SpecType.Decor_Shard:
				case SpecType.Decor_Unlock:
					var decorSlotData = TravellersCafe.Template.DecorSlotData.GetDecorSlotByTemplateId(
						TravellersCafe.Template.DecorSlotData.GetDecorSlotIdByDecorId(chest.dropType));
					if (decorSlotData != null)
						return decorSlotData.name;
					break;

			}

			return string.Empty;
		}

		public static string GetLootDescription(this LootData.Chest chest)
		{
			if (chest == null)
				return string.Empty;

			// Checked before the resource test, so this type always gets its description with the
			// rounded dropCount filled in as a parameter.
			if (chest.specType == SpecType.Master_UpgradeFairyMana)
			{
				return new BattlePop.Localize.StringParamLoc(chest.specType.ToDescription(),
					Util.StringUtil.ToString(chest.dropCount.RoundToLong(), null, false, 2.2f));
			}

			if (chest.specType.IsResource() || chest.specType.IsEventToken() || chest.specType.IsEventConsumable())
			{
				return SpecTypeExtension.ToDescription(chest.specType);
			}

			SkyDebug.LogWarning("[ChestExt].GetLootDescription Unsupported SpecType: " + chest.specType);
			return string.Empty;
		}
		
		/// <summary>
		/// Shard and barn types count by dropType id. The others are checked by category in the
		/// order resource, event token, event consumable, then perk, and the first match gives the
		/// count. A null chest or any other type gives 0, and game must be non-null otherwise.
		/// </summary>
		public static long GetPlayerOwnCount(this LootData.Chest chest, TravellersCafe.Core.CoreGame game)
		{
			if (chest == null)
				return 0;

			switch (chest.specType)
			{
				case SpecType.Skin_Shard:
					return game.CountSkinShards(chest.dropType);

				case SpecType.Fairy_Shard:
					return game.CountFairyShards(chest.dropType);

				case SpecType.Decor_Shard:
					return game.CountDecorShards(chest.dropType);
				
				case SpecType.AnyBarnItem_Shard:
				case SpecType.AnyBarnItem_Unlock:
					return game.GetBarnItemCount(chest.dropType);
			}

			if (chest.specType.IsResource())
				return game.GetResourceCount(chest.specType);
			
			if (chest.specType.IsEventToken())
				return game.liveEventManager.GetTokenCount(chest.specType);
			
			if (chest.specType.IsEventConsumable())
				return (long)game.liveEventManager.GetConsumableCount(chest.specType);

			// Perk values are SkyNum and are rounded to a whole number here, so a perk value of
			// 2.6 reports 3.
			if (chest.specType.IsPerk())
				return game.CountPerkValue(chest.specType).RoundToLong();

			return 0;
		}

		/// <summary>
		/// A sprite defined for the specType itself takes priority. Only when it is null do bread
		/// unlocks and skin shards fall back to the sprite of the item named by dropType;
		/// everything else gives null.
		/// </summary>
		public static SkyAssetSprite GetSpriteAsset(this LootData.Chest chest)
		{
			if (chest == null)
				return null;
			
			var spriteAsset = chest.specType.GetSpriteAsset();
			
			if (spriteAsset != null)
				return spriteAsset;
			
			switch (chest.specType)
			{
				case SpecType.Cafe_RecipeBreadUnlock:
					var bread = TravellersCafe.Template.BreadData.GetBreadById(chest.dropType);
					if (bread != null)
						return bread.breadSprite;
					break;
				
				case SpecType.Skin_Shard:
					var skin = TravellersCafe.Template.SkinData.GetSkinDataById(chest.dropType);
					if (skin != null)
						return skin.fullSprite;
					break;
			}
			return null;
		}

		/// <summary>
		/// Merges chests that IsSameType considers equal by adding their dropCounts, keeping the
		/// order in which each kind first appears. Null input returns null, null entries are
		/// skipped, and empty input gives an empty list. Each comparison scans the whole result
		/// list, so the cost grows with the square of the number of kinds.
		/// </summary>
		public static List<LootData.Chest> Consolidate(this IEnumerable<LootData.Chest> chests)
		{
			if (chests == null)
				return null;

			var consolidatedChests = new List<LootData.Chest>();
			foreach (var chest in chests)
			{
				if (chest == null)
					continue;
				var added = false;
				for (int i = 0; i < consolidatedChests.Count; i++)
				{
					if (chest.IsSameType(consolidatedChests[i]))
					{
						// Adds to the entry stored in the result list; the first chest of each
						// kind was stored as new LootData.Chest(chest), so later matches add to
						// that entry.
						consolidatedChests[i].dropCount += chest.dropCount;
						added = true;
						break;
					}
				}

				if (!added)
					consolidatedChests.Add(new LootData.Chest(chest));
			}

			return consolidatedChests;
		}
		
		/// <summary>
		/// Integer rounds and formats via StringUtil; Float keeps up to two decimals, so 1.256
		/// gives "1.26"; Percent multiplies by 100 and rounds, so 0.155 gives "16". An unknown
		/// value falls back to the Integer format.
		/// </summary>
		private static string GetCountText(this Numeric.SkyNum count, DropCountType dropCountType)
		{
			switch (dropCountType)
			{
				case DropCountType.Integer:
					return Util.StringUtil.ToString(count.RoundToInt(), null, false, 2.2f);
				
				case DropCountType.Float:
					return ((float) count).ToString("0.##");
				
				case DropCountType.Percent:
					return ((float) (count * 100)).ToString("0");
			}

			return Util.StringUtil.ToString(count.RoundToInt(), null, false, 2.2f);
		}

		/// <summary>
		/// Returns the chest's formatted value, adding " (+gain)" only when nextLvlChest exists and
		/// its dropCount exceeds this chest's. E.g. Integer 5 with next level 7 gives "5 (+2)", and
		/// Percent 0.10 with next level 0.15 gives "10 (+5)".
		/// </summary>
		private static string GetBonusChestDropCount(this LootData.Chest chest, LootData.Chest nextLvlChest,
			DropCountType dropCountType, Color? nextLvlColor)
		{
			// Without a next-level chest the gain stays zero, so the check below returns only the
			// current value.
			var nextLvlCount = Numeric.SkyNum.Zero;
			if (nextLvlChest != null)
			{
				nextLvlCount = nextLvlChest.dropCount - chest.dropCount;
			}

			// The gain is compared after rounding to an integer (a Percent gain in percentage
			// points), so a Float gain below 0.5 (e.g. 0.3 bake quality) shows no "(+…)" part,
			// and a lower or equal next level also falls back to the plain current value.
			if ((dropCountType == DropCountType.Percent ? nextLvlCount * 100 : nextLvlCount).RoundToInt() <= 0)
			{
				return chest.dropCount.GetCountText(dropCountType);
			}

			var color = nextLvlColor ?? new Color(0.059f, 0.651f, 0.133f); // green
			// The builder is disposed when the using block ends, so its text is read with ToString
			// inside the block.
			using (var builder = StringBuild.Get())
			{
				builder.Append(chest.dropCount.GetCountText(dropCountType))
					.Append(WhiteSpace)
					.AppendFormat("(+{0})".ToRichTextColor(color), nextLvlCount.GetCountText(dropCountType));
				return builder.ToString();
			}
		}
	}
}
