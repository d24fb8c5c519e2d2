/*
 * Static helpers that take a CoreGame and run the cafe's cross-cutting rules: promotion pricing,
 * room and decor-set queries, tips caching, recipe pricing, granting loot and paying costs,
 * building store offers, the watch-ad-to-bake recharge, login-reward timing, and unlocking or
 * upgrading skins, pets, fairies and decor. Much of the persistent state sits in per-decor-slot
 * data stores under fixed string keys, so a getter and its setter must agree on the slot id and
 * the key. Tuning values come from CoreGameSettings.GetSettings(), and time comes from
 * ServerTimeSubManager.serverTimeUtc in Unix seconds. Methods that change owned content usually
 * clear game.partialPerkCache and then raise the matching ModelEvent with before and after values.
 * GrantLoot, ConsumeCost and IsHaveEnough each choose their handling by SpecType, so a new type
 * needs a branch in each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using Object = UnityEngine.Object;

namespace Miraren.TravellersCafe.Core {
  /// <summary>
  /// Stateless: every method reads or writes through the CoreGame passed in, plus the shared
  /// settings and server clock.
  /// </summary>
  public static class CoreGameExtension {
    /// <summary>
    /// Price of the next promotion: a base value picked by how many promotions have happened in the
    /// current reset window, raised to a floor set by the current star count.
    /// </summary>
    public static int GetPromoteValue(CoreGame game) {
      int promoteSetTimes = GetPromoteSetTimes(game);
      var coreGameSettings = CoreGameSettings.GetSettings();
      int index = promoteSetTimes; //For promoting Second time we use the second thing in the list, etc
      // Promotions past the end of the list reuse the last entry, e.g. values [10,20,50] with 5
      // promotions gives index 2 and a base of 50.
      index = Mathf.Min(index, coreGameSettings.promoteValues.Length - 1);
      int result = coreGameSettings.promoteValues[index];

      var currentStars = game.CountPerkValue(SpecType.STARS);
      float minPromoteValue = 0;
      // Entries are (star threshold x, floor y) pairs. The loop keeps the y of the first entry
      // whose x is at least the star count, or the last y if none is. E.g. (3,100),(6,200) with 4
      // stars gives 200. An empty table leaves the floor at 0.
      for (int i = 0; i < coreGameSettings.minPromoteValuesByStars.Length; i++) {
        minPromoteValue = coreGameSettings.minPromoteValuesByStars[i].y;
        if (currentStars <= coreGameSettings.minPromoteValuesByStars[i].x) {
          break;
        }
      }
      // The floor is truncated to int before it is compared, so a y of 150.9 acts as 150.
      result = Mathf.Max(result, (int)minPromoteValue);
      return result;
    }
    
    /// <summary>
    /// Unix-seconds start of the current promotion window, kept in the cafe-entrance slot's data
    /// store. It defaults to 0 when never set.
    /// </summary>
    public static long GetPromoteSetStartAt(CoreGame game) {
      long result = game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId)
                        .GetDataStoreValue("PROMOTE_SET_START_AT", 0L);
      
      SkyDebug.LogWarning("[CoreGameExtension].GetPromoteSetStartAt: " + result);
      return result;
    }
    
    public static void SetPromoteSetStartAt(CoreGame game, long value) {
      game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId)
          .SetDataStoreValue("PROMOTE_SET_START_AT", value);
      
      SkyDebug.LogWarning("[CoreGameExtension].SetPromoteStartAt: " + value);
    }
    
    /// <summary>
    /// The count is treated as 0 once promoteResetSec has passed since the window start. The stored
    /// count is left unchanged, and callers are expected to write a new start and count when
    /// promoting again.
    /// </summary>
    public static int GetPromoteSetTimes(CoreGame game) {
      DateTimeOffset setTime = DateTimeOffset.FromUnixTimeSeconds(GetPromoteSetStartAt(game));
      var a = ServerTimeSubManager.serverTimeUtc - setTime;
      // With the default start of 0 the elapsed time runs from the Unix epoch, so an unset window
      // reads as 0 promotions unless promoteResetSec is larger than that span.
      if (a.TotalSeconds >= CoreGameSettings.GetSettings().promoteResetSec) {
        return 0;
      }
      
      int result = game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId)
                        .GetDataStoreValue("PROMOTE_SET_TIMES", 0);
      
      SkyDebug.LogWarning("[CoreGameExtension].GetPromoteSetStartAt: " + result);
      return result;
    }
    
    public static void SetPromoteSetTimes(CoreGame game, int times) {
      game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId)
          .SetDataStoreValue("PROMOTE_SET_TIMES", times);
      
      SkyDebug.LogWarning("[CoreGameExtension].SetPromoteSetTimes: " + times);
    }
    //A ROOM  IS CONSIDERED UNLOCKED IF AT LEAST 1 DECOR IS UNLOCKED

    public static int GetNumUnlockedRooms(CoreGame game) {
      int result = 0;
      var settings = CoreGameSettings.GetSettings();
      if (game.IsRoomUnlocked(settings.cafeRoomId)) {
        result++;
      }

      if (game.IsRoomUnlocked(settings.campRoomId)) {
        result++;
      }

      if (game.IsRoomUnlocked(settings.bakeryRoomId)) {
        result++;
      }

      if (game.IsRoomUnlocked(settings.sanctuaryRoomId)) {
        result++;
      }

      return result;
    }

    /// <summary>
    /// Checks the same four rooms as GetNumUnlockedRooms, so its Count always equals that number.
    /// The order is cafe, camp, bakery, sanctuary.
    /// </summary>
    public static List<string> GetUnlockedRoomIds(CoreGame game) {
      List<string> result = new List<string>();
      var settings = CoreGameSettings.GetSettings();
      if (game.IsRoomUnlocked(settings.cafeRoomId)) {
        result.Add(settings.cafeRoomId);
      }

      if (game.IsRoomUnlocked(settings.campRoomId)) {
        result.Add(settings.campRoomId);
      }

      if (game.IsRoomUnlocked(settings.bakeryRoomId)) {
        result.Add(settings.bakeryRoomId);
      }

      if (game.IsRoomUnlocked(settings.sanctuaryRoomId)) {
        result.Add(settings.sanctuaryRoomId);
      }

      return result;
    }

    /// <summary>
    /// Lists all four configured rooms whatever their unlock state, in a different order from
    /// GetUnlockedRoomIds (cafe, bakery, camp, sanctuary). A new list is built on each call, so
    /// callers may change it.
    /// </summary>
    public static List<string> GetRoomIds() {
      var coreGameSettings = CoreGameSettings.GetSettings();
      return new List<string> {
        coreGameSettings.cafeRoomId,
        coreGameSettings.bakeryRoomId,
        coreGameSettings.campRoomId,
        coreGameSettings.sanctuaryRoomId,
      };
    }

    //GENERIC TIPS COMPUTATION
    //The idea of this is to avoid deep recursion when querying tips
    public static string GetDataKeyTipsCache(SpecType specType) {
      // The data-store key for a currency's cached tips, built from the enum name, e.g.
      // "TIPS-CACHE-SOFT_CURRENCY".
      return string.Format("TIPS-CACHE-{0}", specType);
    }

    /// <summary>
    /// Only acorn-style soft currency (truck slot) and the first hard currency (windmill slot) have
    /// tip slots. Any other type throws, and that exception reaches GetTotalTips and GetTipsFullAt.
    /// </summary>
    public static string GetTipsDecorSlotIdBySpecType(SpecType specType) {
      if (specType == SpecType.SOFT_CURRENCY) {
        return CoreGameSettings.GetSettings().cafeTruckDecorSlotId;
      }

      if (specType == SpecType.HARD_CURRENCY_1) {
        return CoreGameSettings.GetSettings().bakeryWindmillDecorSlotId;
      }

      throw new UnityException("[CoreGameExtension].GetTipsDecorSlotIdBySpecType does not support: " + specType.ToString());
    }
    
    /// <summary>
    /// UpdateTipsCache runs first so that the value read back includes tips gathered since the last
    /// update. Reading before it would return a stale amount. A missing key reads as 0.
    /// </summary>
    public static long GetTotalTips(CoreGame game, SpecType specType) {
      CoreGameAIExtension.UpdateTipsCache(game, specType);
      string k = GetDataKeyTipsCache(specType);
      string decorSlotId = GetTipsDecorSlotIdBySpecType(specType);
      return game.GetDecorSlot(decorSlotId).GetDataStoreValue(k, 0L);
    }
    

//CAKE/BREAD STUFF
    public static SkyNum GetAcornsPerSecByRecipeId(CoreGame game, string recipeId) {
      // Rate = recipeAcornPerSec × (1 + cupcake bonus + origin, taste, ingredient and per-recipe
      // bonuses), each bonus being a perk total for that attribute. E.g. a base of 2 with a 0.1
      // origin bonus and a 0.1 recipe bonus gives 2 × 1.2 = 2.4 per second.
      var data = CafeRecipeData.GetRecipeById(recipeId);
      var a = game.CountPerkValue(SpecType.CAKE_PROFIT_SCALE_RECIPE_ORIGIN, data.origin.ToString()); //+0.1(10%) for Paris
      var t = game.CountPerkValue(SpecType.CAKE_PROFIT_SCALE_RECIPE_TASTE, data.taste.ToString()); //+0.1(10%) for Bitter
      var i = game.CountPerkValue(SpecType.CAKE_PROFIT_SCALE_RECIPE_INGREDIENT, data.ingredient.ToString());
      var c = game.CountPerkValue(SpecType.CAKE_PROFIT_SCALE_RECIPE, data.templateId); //+0.1(10%) for Cake_Chocolate
      var cupcakeSpecial = game.CountPerkValue(SpecType.CAKE_CUPCAKE_PROFIT_SCALE);
      var sum = SkyNum.One + cupcakeSpecial + a + t + i + c;
      var result = CoreGameSettings.GetSettings().recipeAcornPerSec * sum;
      return result;
    }
    
    /// <summary>
    /// Sell price is the per-second rate times the recipe's cookSec, rounded to whole acorns. E.g.
    /// 2.4/s × 30 s = 72 acorns.
    /// </summary>
    public static LootData.Chest GetRecipeSellPrice(CoreGame game, string recipeId) {
      CafeRecipeData data = CafeRecipeData.GetRecipeById(recipeId);
      SkyNum acorns = GetAcornsPerSecByRecipeId(game, recipeId);
      long acornReward = (acorns * data.cookSec).RoundToInt();
      return LootData.Chest.ChestAcorn(acornReward);
    }
    
    //END CAKE/BREAD STUFF
    public static SkyNum GetAcornTipsPerMin(CoreGame game) {
      // The truck profit perk total is used directly as the per-minute tip rate, as GetTipsFullAt
      // does for soft currency.
      return game.CountPerkValue(SpecType.TRUCK_PROFIT_SCALE);
    }

    //USED BY BOTH REGULAR EVENT UI (SHOP AND NODE) AND UNLOCKALBE SHORTCUT
    public static bool IsUnlockRequirementMet(CoreGame game, LootData.Chest reqChest) {
      return game.IsHaveEnough(reqChest);
    }

    /// <summary>
    /// A null or empty list counts as met. Checking stops at the first chest that is not met.
    /// </summary>
    public static bool IsUnlockRequirementsMet(CoreGame game, IEnumerable<LootData.Chest> reqChests) {
      if (reqChests == null) {
        return true;
      }

      foreach (var chest in reqChests) {
        if (!IsUnlockRequirementMet(game, chest)) {
          return false;
        }
      }

      return true;
    }
    
    //from is used to show atom from some other slot
    public static void GrantLoot(CoreGame game, LootData.Chest loot, TemplateObject[] from = null
      , Vector2? fromWorldPos = null, bool isCustomLootGainView = false , string fromContext = null) {
      // Adds one chest's contents to the game, choosing the store by specType. from, fromWorldPos,
      // isCustomLootGainView and fromContext are passed only to the item, resource and battle-pass
      // calls, for gain display or event context. Counts are rounded to whole numbers wherever the
      // target store takes integers.
      switch (loot.specType) {
        case SpecType.BREAD: {
          game.AddBread(new Bread() {
            breadId = loot.dropType,
            bonus = loot.dropLvl
          });
          break;
        }

        case SpecType.CHARACTER: {
          game.UnlockStaff(loot.dropType);
          break;
        }

        // An owned skin makes this case a no-op. For a new skin, exactly the unlock cost in shards
        // is added and then spent by UnlockSkin, so the shard count ends where it started. That
        // path throws if it falls short, which can happen for DEFAULT rarity, where UnlockSkin
        // asks for 0 shards.
        case SpecType.UNLOCK_SKIN: {
          var skin = game.skinsManager.GetSkin(loot.dropType);
          if (skin != null) {
            //Already have skin
            break;
          }
          SkinData skinData = SkinData.GetSkinDataById(loot.dropType);
          int numShardsToUnlockFromDuplicate =
            CoreGameSettings.GetSettings().GetSkinShardsToUnlock(skinData.rarity);
          game.ModifySkinShardCount(skinData.templateId, numShardsToUnlockFromDuplicate);
          game.UnlockSkin(skinData.templateId, "GrantLoot");
          // EquipSkin throws when the staff is not owned, so the skin is only equipped on staff
          // the player already has.
          if(game.staffManager.Get(skinData.staffTemplateId) is not null) { 
          game.EquipSkin(skinData.staffTemplateId, skinData.templateId);
          }
          break;
        }

        case SpecType.UPGRADE_SKIN: {
          game.ModifySkinShardCount(loot.dropType, loot.dropCount.RoundToInt());
          break;
        }

        case SpecType.UPGRADE_FAIRY: {
          game.ModifyFairyShardCount(loot.dropType, loot.dropCount.RoundToInt());
          break;
        }

        // The decor is unlocked through the room that owns its slot, found from the decor's
        // template id.
        case SpecType.UNLOCK_DECOR: {
          var decor = DecorData.GetDecorById(loot.dropType);
          var decorSlotId = DecorSlotData.GetDecorSlotIdByDecorId(decor.templateId);
          game.GetRoomByDecorSlot(decorSlotId).UnlockDecor(decorSlotId, decor.templateId);
          break;
        }

        case SpecType.ITEM:
        case SpecType.PURCHASABLE_ITEM:
        case SpecType.GROW_ITEM:
        case SpecType.CRAFT_ITEM: {
          game.ModifyBarnItemCount(loot.dropType, loot.dropCount.RoundToInt(), from, fromWorldPos,fromContext);
          break;
        }

        // Only LimitedTimeGuestUnitData units are handled, and others are silently ignored. The
        // stored value becomes the larger of the existing value and ceil(dropCount): it is not
        // added to. E.g. stored 5 with a drop of 3 stays 5, and a drop of 7.2 becomes 8.
        case SpecType.LIMITED_TIME_GUEST: {
          var unit = UnitData.GetUnitById(loot.dropType);
          if (unit is not LimitedTimeGuestUnitData) {
            break;
          }
          if (!game.guestsManager.availableLimitedTimeGuests.ContainsKey(unit.templateId)) {
            game.guestsManager.availableLimitedTimeGuests.Add(unit.templateId, 0L);
          }
          long dropCount = loot.dropCount.CeilToLong();
          if (game.guestsManager.availableLimitedTimeGuests[unit.templateId] < dropCount) {
            game.guestsManager.availableLimitedTimeGuests[unit.templateId] = dropCount;
          }
          break;
        }

        case SpecType.BATTLE_PASS_POINT: {
          game.ModifyBattlePassPoints(loot.dropCount.RoundToInt(),fromContext);
          break;
        }


        // For time-limited pets, dropCount carries the Unix time the unlock lasts until. A time
        // already past is raised to now. Other pets pass 0, which UnlockPet treats as a permanent
        // unlock.
        case SpecType.UNLOCK_PET: {
          var unit = UnitData.GetUnitById(loot.dropType);
          if (unit is TimeLimitedPetUnitData) {
            long unlockTimeUntil = loot.dropCount.RoundToLong();
            long nowInUnix = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (unlockTimeUntil < nowInUnix) {
              unlockTimeUntil = nowInUnix;
            }

            game.UnlockPet(loot.dropType, unlockTimeUntil);
          } else {
            game.UnlockPet(loot.dropType, 0);
          }

          break;
        }

        case SpecType.UPGRADE_DECOR: {
          game.ModifyDecorShardCount(loot.dropType, loot.dropCount.RoundToInt());
          break;
        }

        case SpecType.SKIP_ALL_ADS_SEC: {
          BuffSkipAdsBySec.AddSkipAllAdsSec(game, loot.dropCount.RoundToInt());
          break;
        }
        
        // Event tokens and event consumables keep the unrounded SkyNum count. Other resources are
        // rounded to long. Any type that matches none of these throws, so new loot types need a
        // case here.
        default: {
          if (loot.specType.IsEventToken()) {
            game.ModifyLiveEventTokenCount(loot.specType, loot.dropCount);
          } else if (loot.specType.IsEventConsumable()) {
            game.ModifyLiveEventConsumableCount(loot.specType, loot.dropCount);
          } else if (loot.specType.IsResource()) {
            game.ModifyResourceCount(loot.specType, loot.dropCount.RoundToLong(), from, fromWorldPos,isCustomLootGainView,fromContext);
          } else {
            throw new UnityException("[CoreGameExtension].GrantLoot Unsupported Type: " + loot.specType);
          }
          break;
        }
      }
    }

    #region Resource/Item Management

    /// <summary>
    /// Pays a cost by applying negative deltas. A null cost is free. IsHaveEnough is checked first
    /// and throws if the cost can't be covered, so no deduction is made from an unaffordable cost.
    /// </summary>
    public static void ConsumeCost(CoreGame game, LootData.Chest cost) {
      if (cost == null) {
        return;
      }
      if (!game.IsHaveEnough(cost)) {
        throw new UnityException("[CoreGame].ConsumeChest insufficient resources: " + cost);
      }
      switch (cost.specType) {
        case SpecType.UPGRADE_SKIN: {
          game.ModifySkinShardCount(cost.dropType, -cost.dropCount.RoundToInt());
          break;
        }
        // This pattern case is tested after UPGRADE_SKIN. Tokens are subtracted without rounding,
        // matching how GrantLoot adds them.
        case var _ when cost.specType.IsEventToken() : {
          game.ModifyLiveEventTokenCount(cost.specType, -cost.dropCount);
          break;
        }
        case SpecType.UPGRADE_DECOR: {
          game.ModifyDecorShardCount(cost.dropType, -cost.dropCount.RoundToInt());
          break;
        }

        case SpecType.ITEM:
        case SpecType.PURCHASABLE_ITEM:
        case SpecType.GROW_ITEM:
        case SpecType.CRAFT_ITEM: {
          game.ModifyBarnItemCount(cost.dropType, -cost.dropCount.RoundToInt(),null);
          break;
        }

        // Every type not matched above, event consumables included, is taken from the resource
        // counts after rounding to long.
        default: {
          game.ModifyResourceCount(cost.specType, -cost.dropCount.RoundToLong(),null);
          break;
        }
      }
    }
    
    /// <summary>
    /// Makes the game's resource counts equal those in newResourceManager by applying deltas
    /// through ModifyResourceCount, so each change goes through the normal modify path with
    /// fromContext. E.g. old {A:10, B:5} and new {A:7} gives A −3 and B −5.
    /// </summary>
    public static void CopyFromResourceManager(CoreGame game, ResourceManager newResourceManager,string fromContext) {
      // The owned types are copied before any change. Whatever is left in this set after the first
      // loop is owned now but absent from the new manager, and is brought to zero.
      var removedTypes = new HashSet<SpecType>(game.GetResourceTypeOwned());
      foreach (var pair in newResourceManager.resources) {
        long newCount = pair.Value.count;
        long oldCount = game.GetResourceCount(pair.Key);
        game.ModifyResourceCount(pair.Key, newCount - oldCount,null,null,false,fromContext);
        removedTypes.Remove(pair.Key);
      }

      foreach (var type in removedTypes) {
        long oldCount = game.GetResourceCount(type);
        game.ModifyResourceCount(type, -oldCount,null,null,false,fromContext);
      }
    }

    #endregion

    #region GeneralStore

    /// <summary>
    /// Replaces the cooldown map and confirmed product ids with those of the other manager.
    /// Clearing first keeps Add from throwing on keys that already exist.
    /// </summary>
    public static void CopyFromGeneralStoreManager(CoreGame game, GeneralStoreManager newGeneralStoreManager) {
      game.generalStoreManager.purchaseCD.Clear();
      foreach (var pair in newGeneralStoreManager.purchaseCD) {
        game.generalStoreManager.purchaseCD.Add(pair.Key, pair.Value);
      }

      game.generalStoreManager.confirmedProductIds.Clear();
      game.generalStoreManager.confirmedProductIds.AddRange(newGeneralStoreManager.confirmedProductIds);
    }

    /// <summary>
    /// Concatenates the per-type lists in the enum's value order. A popup offer appears only under
    /// the type its controller reports.
    /// </summary>
    public static List<SkySpecialOfferSetBase> GetStoreOffers(CoreGame game) {
      var result = new List<SkySpecialOfferSetBase>();
      foreach (var offerType in EnumUtil.GetValues<SkySpecialOfferType>()) {
        result.AddRange(GetStoreOffersByType(game, offerType));
      }

      return result;
    }

    /// <summary>
    /// IAP entries are cloned from settings on each call, while seasonal and permanent entries come
    /// from the game's own lists. Every entry is then given current purchase counts and cooldowns.
    /// </summary>
    public static List<SkySpecialOfferSetBase> GetStoreOffersByType(CoreGame game, SkySpecialOfferType offerType) {
      var settings = CoreGameSettings.GetSettings();
      var result = new List<SkySpecialOfferSetBase>();
      if (offerType == SkySpecialOfferType.IAP) {
        result.Add(settings.offersSkipAds.Clone());
        result.Add(settings.offersGemFree.Clone());
        result.Add(settings.offersGem.Clone());
        result.Add(settings.offersAcorn.Clone());
        result.Add(settings.offersFlour.Clone());
        result.Add(settings.offersSpade.Clone());
      } else if (offerType == SkySpecialOfferType.Seasonal_Set) {
        if (game.generalStoreManager.seasonalOffers != null) {
          result.AddRange(game.generalStoreManager.seasonalOffers);
        }
      } else if (offerType == SkySpecialOfferType.Permanent_Set) {
        if (game.generalStoreManager.permanentOffers != null) {
          result.AddRange(game.generalStoreManager.permanentOffers);
        }
      }

      //Add Popup Offer to the first space if there are things to be purchased
      if (game.generalStoreManager.popupOffer != null) {
        var popupController = SkyOfferController.GetControllerByOfferId(game.generalStoreManager.popupOffer.id);
        // The popup is added only when its controller exists and reports the requested type, so it
        // shows under at most one type. It goes first while it still has something purchasable,
        // and last otherwise.
        if (popupController != null && popupController.GetOfferType() == offerType) {
          if (game.generalStoreManager.popupOffer.IsHasPurchasableOffer()) {
            result.Insert(0, game.generalStoreManager.popupOffer);
          } else {
            result.Add(game.generalStoreManager.popupOffer);
          }
        }
      }


      foreach (var item in result) {
        var controller = SkyOfferController.GetControllerByOfferId(item.id);
        if (controller != null) {
          // Entries with a controller are cast to SkySpecialOfferSet, so a controlled entry of
          // another type would throw InvalidCastException here.
          controller.UpdatePurchaseCount((SkySpecialOfferSet)item,game);
        } else {
          foreach (var row in item.offerRows) {
            foreach (var offer in row.offers) {
              for (int i = 0; i < offer.buy.Length; i++) {
                // A tips-scaled price becomes a plain acorn chest worth MAX_TRUCK_PROFIT ×
                // dropCount. E.g. a max of 500 and a dropCount of 2 gives 1000 acorns. The buy
                // array is rewritten in place.
                if (offer.buy[i].specType == SpecType.SOFT_CURRENCY_BY_TIPS) {
                  SkyNum multiThing = game.CountPerkValue(SpecType.MAX_TRUCK_PROFIT) * offer.buy[i].dropCount;
                  offer.buy[i] = LootData.Chest.ChestAcorn(multiThing.RoundToLong());
                }
              }
              
          
              // Counts and cooldowns are filled only for capped offers (maxPurchaseCount ≥ 0) with
              // a positive cdSec, and never for SkySpecialOfferSet items.
              if (offer.maxPurchaseCount < 0 || offer.cdSec <= 0 || item is SkySpecialOfferSet) {
                continue;
              }

              offer.boughtCount = game.generalStoreManager.GetPurchaseCount(offer.id, offer.cdSec);
              offer.cdUntil = game.generalStoreManager.GetCD(offer.id, offer.cdSec).ToUnixTimeSeconds();
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// IAP and any unlisted type always report offers. Set types need a non-null, non-empty list.
    /// </summary>
    public static bool IsHaveStoreOffersByType(CoreGame game, SkySpecialOfferType offerType) {
      switch (offerType) {
        case SkySpecialOfferType.IAP:
          return true;
        case SkySpecialOfferType.Seasonal_Set:
          return game.generalStoreManager.seasonalOffers != null && game.generalStoreManager.seasonalOffers.Count > 0;
        case SkySpecialOfferType.Permanent_Set:
          return game.generalStoreManager.permanentOffers != null && game.generalStoreManager.permanentOffers.Count > 0;
        default:
          return true;
      }
    }

    /// <summary>
    /// True only for an offer that costs no real money, has not hit its cap (a cap of 0 or less
    /// means uncapped here), and can be taken now. Soft currency must be affordable, FREEBIE always
    /// passes, and any other cost type passes only when it rounds to 0.
    /// </summary>
    public static bool IsStoreOfferFreeAndCanBePurchased(CoreGame game, SkySpecialOffer offer) {
      if (offer == null) {
        return false;
      }

      if (offer.cost.specType == SpecType.REAL_MONEY) {
        return false;
      }

      if (offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount) {
        return false;
      }

      switch (offer.cost.specType) {
        case SpecType.SOFT_CURRENCY:
          return game.IsHaveEnough(offer.cost);
        case SpecType.FREEBIE:
          return true;

        default:
          if (offer.cost.dropCount.RoundToLong() == 0) {
            return true;
          }

          return false;
      }
    }
    #endregion

    #region Quests

    //Bad name: This is when the "next" set of quest will be generated
    public static DateTimeOffset GetQuestRefreshAt(CoreGame game) {
      // The gap is counted in seconds since the last generation. Inside one day (86400 s) the next
      // time is a day after generation, e.g. generated 10 h ago gives 14 h from now. A gap over a
      // day, or a generation time in the future, returns now.
      var a = ServerTimeSubManager.serverTimeUtc - game.questManager.questGeneratedAt;
      if (0 <= a.TotalSeconds && a.TotalSeconds <= 86400) {
        return game.questManager.questGeneratedAt.AddSeconds(86400);
      }
      else {
        return ServerTimeSubManager.serverTimeUtc;
      }
    }

    #endregion

    #region Calculations

    /// <summary>
    /// Time when the tip store for the given currency reaches its cap. It returns a fixed constant
    /// timestamp before the basic tutorial is done or while the slot has no decor. It returns Unix
    /// time 0 when the store is already within 1 of full.
    /// </summary>
    public static DateTimeOffset GetTipsFullAt(CoreGame game, SpecType specType) {
      if (!game.tutorialManager.IsTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId)) {
        return DateTimeOffset.FromUnixTimeSeconds(32503708800L);
      }
      
      string decorSlotId = GetTipsDecorSlotIdBySpecType(specType);
      if (game.GetDecorSlot(decorSlotId).CountNumPlayerDecorsUnlocked() <= 0) {
        return DateTimeOffset.FromUnixTimeSeconds(32503708800L);
      }

      long tipsPerMinute = 0;
      long totalTipsAtStart = 0;
      string strLastTipsCache = CoreGameExtension.GetDataKeyTipsCache(specType);
      if (specType == SpecType.SOFT_CURRENCY) {
        tipsPerMinute =
          game.CountPerkValue(SpecType.TRUCK_PROFIT_SCALE).RoundToLong();
        totalTipsAtStart = game.CountPerkValue(SpecType.MAX_TRUCK_PROFIT)
                               .RoundToLong();
      }
      else if (specType == SpecType.HARD_CURRENCY_1) {
        tipsPerMinute =
          game.CountPerkValue(SpecType.WINDMILL_PROFIT_SCALE)
              .RoundToLong();
        totalTipsAtStart = game.CountPerkValue(SpecType.MAX_WINDMILL_PROFIT)
                               .RoundToLong();
      }
      else {
        throw new UnityException("[CoreGameAIExtension].UpdateTipsCache expected either acorn or flour: " + specType);
      }

      // The cache is refreshed before it is read, so the remaining amount reflects tips gathered
      // up to now.
      CoreGameAIExtension.UpdateTipsCache(game, specType);
      LootData.Chest coinCache = game.GetTipsCache(decorSlotId);
      long amountNeededToBeFull = totalTipsAtStart - coinCache.dropCount.RoundToLong();
      // A remaining amount of 1 or less counts as full, which also covers a cached amount above
      // the cap (a negative remainder).
      if (amountNeededToBeFull <= 1) {
        return DateTimeOffset.FromUnixTimeSeconds(0);
      }

      // The rate is floored at 1 so the division below can't divide by zero.
      if (tipsPerMinute <= 0) {
        tipsPerMinute = 1;
      }

      // Integer division truncates to whole minutes, e.g. 600 left at 70 per minute gives 8
      // minutes, not 8.57.
      long minuteFull = amountNeededToBeFull / tipsPerMinute;
      return ServerTimeSubManager.serverTimeUtc.AddMinutes(minuteFull);
    }

    #endregion

    #region WatchAd

    /// <summary>
    /// Adds one bake-ad charge per 7200 s since the stored cooldown start, up to the max. It then
    /// moves the start forward by exactly the time used, so partial progress carries over. E.g. 0
    /// stored and 9000 s elapsed gives 1 charge, with the start moved 7200 s and 1800 s of progress
    /// kept.
    /// </summary>
    public static void RefreshNumWatchAdsToBake(CoreGame game) {
      int maxNumWatchAdsToBake = GetMaxWatchAdsToBake(game);
      var decorSlot = game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId);
      if (decorSlot == null) {
        return;
      }
      int playerRecoveredAds = decorSlot.GetDataStoreValue("NUM_WATCH_AD_BAKE", 0);
      // With a max of 0 this returns at once for any stored count of 0 or more.
      if (playerRecoveredAds >= maxNumWatchAdsToBake) { //Already full, no need to compute idle
        return;
      }
      long startCdId = decorSlot.GetDataStoreValue("WATCH_AD_BAKE_CD_START", 0L);
      long nowInUnix = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
      long differenceInSec = nowInUnix - startCdId;
      long max24Hour = 24 * 60 * 60;
      // A start more than a day in the future is reset to now, which makes the elapsed time 0.
      // Starts less than a day ahead are left as they are.
      if (differenceInSec <= -max24Hour) {
        //Someone travelled in time to not watch ads
        startCdId = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
        differenceInSec = nowInUnix - startCdId;
      }

      int numSecTillNextAd = 7200;
      int numAds = (int)(differenceInSec / numSecTillNextAd);
      // E.g. 1 stored and 16000 s elapsed gives 2 more charges. The total is clamped to 3, and
      // because it reaches the max the start is reset to now. A never-set start of 0 always fills
      // to the max this way.
      int finalNumAds = Mathf.Clamp(playerRecoveredAds + numAds, 0, maxNumWatchAdsToBake);
      if (finalNumAds >= maxNumWatchAdsToBake) {
        startCdId = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
      } else {
        startCdId += (finalNumAds - playerRecoveredAds) * numSecTillNextAd;
      }

      decorSlot.SetDataStoreValue("NUM_WATCH_AD_BAKE", finalNumAds);
      decorSlot.SetDataStoreValue("WATCH_AD_BAKE_CD_START", startCdId);
    }

    /// <summary>
    /// Returns 0 unless the oven slot exists, the windmill slot has an unlocked decor, and either
    /// bake tutorial is complete. Only then does it recharge and read the count, so the value
    /// includes recharge for idle time.
    /// </summary>
    public static int GetNumWatchAdsToBake(CoreGame game) {
      var decorSlot = game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId);
      if (decorSlot == null) {
        return 0;
      }
      var bakeryWindmillSlot = game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryWindmillDecorSlotId);
      if (bakeryWindmillSlot == null || bakeryWindmillSlot.CountNumPlayerDecorsUnlocked() <= 0) {
        return 0;
      }
      if (!game.tutorialManager.IsTutorialComplete("BakeBread") &&
          !game.tutorialManager.IsTutorialComplete("OvenBakeBread")) {
        return 0;
      }

      RefreshNumWatchAdsToBake(game);
      return decorSlot.GetDataStoreValue("NUM_WATCH_AD_BAKE", 0);
    }

    /// <summary>
    /// Goes through GetNumWatchAdsToBake so the recharge is applied before the decrement. The
    /// cooldown start is left alone, so recharge timing continues.
    /// </summary>
    public static void ConsumeAdToBake(CoreGame game) {
      int numAdWatch = GetNumWatchAdsToBake(game);
      if (numAdWatch <= 0) {
        SkyDebug.LogError("[CoreGameExtension].ConsumeAdToBake was called when there's no ads to watch to bake");
        return;
      }

      numAdWatch--;
      game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId)
          .SetDataStoreValue("NUM_WATCH_AD_BAKE", numAdWatch);
    }

    /// <summary>
    /// Charges are capped at 0 until either feed-bread tutorial is done, and at 3 after that.
    /// </summary>
    public static int GetMaxWatchAdsToBake(CoreGame game) {
      if (!game.tutorialManager.IsTutorialComplete("FeedBread") && !game.tutorialManager.IsTutorialComplete("OvenFeedBread")) {
        return 0;
      }

      return 3;
    }

    #endregion

    #region Decor

    /// <summary>
    /// The first decor set of the room, in data order, that has not been claimed. Returns null when
    /// the room has no sets or all of them are claimed.
    /// </summary>
    public static string GetCurDecorSetByRoomId(CoreGame game, string roomId) {
      var decorSets = DecorSetData.GetDecorSetDataByRoom(roomId);
      if (decorSets == null) {
        return null;
      }

      for (int i = 0; i < decorSets.Count; i++) {
        
        if (!game.IsDecorSetClaimed(decorSets[i].templateId)) {
          return decorSets[i].templateId;
        }
      }

      return null;
    }

    /// <summary>
    /// Ready when every decor in the set's room whose set prefix equals the set's prefix is
    /// unlocked. A set with no matching decor is ready by default.
    /// </summary>
    public static bool IsDecorSetReadyToBeClaimed(CoreGame game, string curDecorSetId) {
      if (game.IsDecorSetClaimed(curDecorSetId)) {
        //Already Claimed
        return false;
      }

      DecorSetData curDecorSet = DecorSetData.GetDecorSetDataById(curDecorSetId);
      foreach (string decorSlotStr in RoomData.GetRoomByTemplateId(curDecorSet.roomId).decorSlotTemplateIds) {
        DecorSlotData decorSlot = DecorSlotData.GetDecorSlotByTemplateId(decorSlotStr);
        string[] decorIds = decorSlot.decorTemplateIds;
        string[] decorPrefixes = decorSlot.GetDecorTemplateIdSetPrefixes();
        // Indexing decorPrefixes by j requires GetDecorTemplateIdSetPrefixes to return one prefix
        // per decor id, in the same order.
        for (int j = 0; j < decorIds.Length; j++) {
          string decorId = decorIds[j];
          string decorPrefix = decorPrefixes[j];
          if (decorPrefix != curDecorSet.decorPrefix) {
            continue;
          }

          if (!game.IsDecorUnlocked(decorId)) {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Collects (slot, decor) pairs by walking the room in the same way as
    /// IsDecorSetReadyToBeClaimed. An unknown set or room gives an empty array rather than null.
    /// </summary>
    public static DecorSetItem[] GetDecorSetItems(CoreGame game, string decorSetId) {
      List<DecorSetItem> items = new List<DecorSetItem>();

      DecorSetData decorSet = DecorSetData.GetDecorSetDataById(decorSetId);
      if (decorSet == null) {
        return items.ToArray();
      }

      RoomData room = RoomData.GetRoomByTemplateId(decorSet.roomId);
      if (room == null) {
        return items.ToArray();
      }

      foreach (string decorSlotId in room.decorSlotTemplateIds) {
        DecorSlotData decorSlotData = DecorSlotData.GetDecorSlotByTemplateId(decorSlotId);
        string[] decorIds = decorSlotData.decorTemplateIds;
        string[] decorPrefixes = decorSlotData.GetDecorTemplateIdSetPrefixes();
        for (int j = 0; j < decorIds.Length; j++) {
          string decorId = decorIds[j];
          string decorPrefix = decorPrefixes[j];
          if (decorPrefix != decorSet.decorPrefix) {
            continue;
          }

          items.Add(new DecorSetItem(decorSlotId, decorId));
        }
      }

      return items.ToArray();
    }

    #endregion



    #region Login Reward

    /// <summary>
    /// Picks the first login-reward track, in data order, that should still be shown. A finished
    /// track is skipped only once its last claim is at least a day old. Returns null when every
    /// track is finished and past that day.
    /// </summary>
    public static string GetLoginRewardId(CoreGame game) {
      var loginRewards = LoginRewardData.GetAll();
      for (int i = 0; i < loginRewards.Count; i++) {
        var loginReward = game.GetLoginReward(loginRewards[i].templateId);
        if (loginReward == null) { //Never Uses
          return loginRewards[i].templateId;
        }

        if (loginReward.claimedIndex < loginRewards[i].items.Length - 1) { //IF ALREADY COMPLETED NO NEED TO SHOW THE PAGE
          return loginRewards[i].templateId;
        }

        if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - loginReward.lastClaimedAt < 24 * 60 * 60) { //IF CLAIMED TOO RECENTLY
          return loginRewards[i].templateId;
        }
      }

      return null;
    }

    /// <summary>
    /// Seconds until a day after the last claim, and 0 once that time has passed, e.g. claimed 20 h
    /// ago gives 14400. An unknown id gives long.MaxValue.
    /// </summary>
    public static long GetLoginRewardSecTillNextClaim(CoreGame game, string loginRewardId) {
      var templateData = LoginRewardData.GetById(loginRewardId);
      if (templateData == null) {
        return long.MaxValue;
      }

      long releaseTimeInUnix = game.GetLoginReward(loginRewardId, true).lastClaimedAt + 24 * 60 * 60;
      long nowInUnix = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
      if (releaseTimeInUnix <= nowInUnix) {
        return 0;
      }

      return releaseTimeInUnix - nowInUnix;
    }

    //NOTE: "claimedIndex" denotes the index of the one that we just claimed
    public static void SetClaimLoginReward(CoreGame game, string loginRewardId, int claimIndex) {
      var templateData = LoginRewardData.GetById(loginRewardId);
      // Ignores unknown ids, tracks with no items, and indexes past the end.
      if (templateData == null || templateData.items == null || claimIndex >= templateData.items.Length) {
        return;
      }

      var ld = game.GetLoginReward(loginRewardId, true);
      if (ld.claimedIndex >= claimIndex) { //OnlY progress the next itin the list
        return;
      }

      // For the first claim, lastClaimedAt becomes either now plus firstTimeOffsetSec, or the most
      // recent daily reset before now. Later claims are timed from that value.
      if (claimIndex == 0) {
        //First Claim is allowed at any time
        if (templateData.isUseRelativeTime) {
          ld.lastClaimedAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() + templateData.firstTimeOffsetSec;
        } else {
          //Find the last daily reset
          var dateTimeOffset = ServerTimeSubManager.serverTimeUtc; 
          // These three steps strip seconds, minutes and hours to reach the start of the server
          // day, and the reset falls 7 hours after it.
          dateTimeOffset = dateTimeOffset.AddSeconds(-dateTimeOffset.Second);
          dateTimeOffset = dateTimeOffset.AddMinutes(-dateTimeOffset.Minute);
          dateTimeOffset = dateTimeOffset.AddHours(-dateTimeOffset.Hour);
          var lastTimeReset = dateTimeOffset.AddHours(7);
          var nextLastCandidate = lastTimeReset;
          // Before today's reset the candidate steps back a day, e.g. now 05:00 gives yesterday
          // 07:00 and now 09:00 gives today 07:00. The loop then moves forward while the next
          // reset has already passed.
          if (nextLastCandidate >= ServerTimeSubManager.serverTimeUtc) {
            nextLastCandidate = nextLastCandidate.AddHours(-24);
          }
          while (nextLastCandidate.AddHours(24) < ServerTimeSubManager.serverTimeUtc) {
            nextLastCandidate = nextLastCandidate.AddHours(24);
          }

          ld.lastClaimedAt = nextLastCandidate.ToUnixTimeSeconds();
        }
      } else {
        //Get the number of days And add it to the days
        long diff = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - ld.lastClaimedAt;
        // Moves lastClaimedAt forward by whole elapsed days only, so claims stay on the original
        // boundary. E.g. a claim 2 days 5 h later advances it by exactly 2 days.
        int numDay = (int)(diff / 24 / 60 / 60);
        ld.lastClaimedAt += numDay * 24 * 60 * 60;
      }

      // claimedIndex is stored as a short.
      ld.claimedIndex = (short)claimIndex;
      
      // The event carries the reward of the item just claimed, read from the template at
      // claimIndex.
      game.OnModelEventLoginRewardClaimed(EventDataPool.instance.GetModelEventLoginRewardClaimedData(loginRewardId, claimIndex, templateData.items[claimIndex].reward));
    }

    #endregion


    /// <summary>
    /// Whether the game can cover one chest. Null is free, FREEBIE and REAL_MONEY always pass,
    /// LEAGUE never does, and unlock-type chests check ownership rather than counts. ConsumeCost
    /// relies on this check before deducting.
    /// </summary>
    public static bool IsHaveEnough(CoreGame game, LootData.Chest item) {
      if (item == null) {
        return true;
      }

      if (item.specType == SpecType.UNLOCK_ROOM) {
        return game.IsRoomUnlocked(item.dropType);
      }
      if (item.specType == SpecType.UPGRADE_SKIN) {
        return game.CountSkinShards(item.dropType) >= item.dropCount;
      }
      if (item.specType == SpecType.FREEBIE || item.specType == SpecType.REAL_MONEY) {
        return true;
      }
      if (item.specType == SpecType.RECIPE) {
        return game.IsRecipeUnlocked(item.dropType);
      }

      if (item.specType == SpecType.UNLOCK_DECOR) {
        return game.IsDecorUnlocked(item.dropType);
      }
      if (item.specType == SpecType.ITEM || item.specType == SpecType.PURCHASABLE_ITEM || item.specType == SpecType.GROW_ITEM || item.specType == SpecType.CRAFT_ITEM) {
        return game.GetBarnItemCount(item.dropType) >= item.dropCount.RoundToInt();
      }
      if (item.specType == SpecType.UPGRADE_DECOR) {
        return game.CountDecorShards(item.dropType) >= item.dropCount.RoundToInt();
      }

      if (item.specType == SpecType.LEAGUE) {
        return false;
      }
      if (item.specType.IsEventToken()) {
        return game.liveEventManager.GetTokenCount(item.specType) >= item.dropCount.RoundToLong();
      }
      
      // Fallback: the perk total is added to the owned resource count, e.g. perk 20 plus owned 30
      // covers a need of 45.
      SkyNum totalCount = game.CountPerkValue(item.specType);
      long count = game.GetResourceCount(item.specType);
      return (totalCount + count) >= item.dropCount;
    }

    #region Skins

    /// <summary>
    /// Requires the skin to be locked, known, and for staff that is owned. DEFAULT rarity costs 0
    /// shards and so always passes the shard test.
    /// </summary>
    public static bool IsCanUnlockSkin(CoreGame game, string skinId) {
      if (game.skinsManager.IsSkinUnlocked(skinId)) { //Already Unlocked
        return false;
      }

      SkinData skinData = SkinData.GetSkinDataById(skinId);
      if (skinData == null) { //Not Found
        return false;
      }
      if (game.staffManager.Get(skinData.staffTemplateId) == null) {
        //Not unlocked
        return false;
      }

      CoreGameSettings settings = CoreGameSettings.GetSettings();
      int numShardsToUnlock = skinData.rarity == SkinData.Rarity.DEFAULT
                                ? 0
                                : settings.GetSkinShardsToUnlock(skinData.rarity);
      return game.CountSkinShards(skinId) >= numShardsToUnlock;
    }

    /// <summary>
    /// Requires an unlocked, levelable skin below its rarity's max level, with at least enough
    /// shards for the next level.
    /// </summary>
    public static bool IsCanUpgradeSkin(CoreGame game, string skinId) {
      //Must Have This Skin Unlocked
      if (!game.skinsManager.IsSkinUnlocked(skinId)) {
        return false;
      }

      var skinData = SkinData.GetSkinDataById(skinId);
      //IS SKIN EXIST?
      if (skinData == null) {
        return false;
      }

      if (!skinData.isCanLevel) {
        return false;
      }

      var skin = game.skinsManager.GetSkin(skinId);
      if (skin == null) {
        return false;
      }

      var skinLevel = skin.lvl;
      var settings = CoreGameSettings.GetSettings();
      if (skinLevel >= settings.GetSkinsMaxLvl(skinData.rarity)) {
        return false;
      }

      var numShard = game.skinsManager.GetNumShards(skinId);
      var numShardToNext = settings.GetSkinShardsToNextLevel(skinData.rarity, skin.lvl);
      return numShard >= numShardToNext;
    }

    //NOTE: fromContext contaisn where the sortce of the unlock skin event occurs
    public static void UnlockSkin(CoreGame game, string skinId,string fromContext) {
      // Unlike IsCanUnlockSkin, the owning staff is not checked here. Shards are spent before the
      // unlock, and a shortfall throws with nothing changed.
      if (game.skinsManager.IsSkinUnlocked(skinId)) {
        //Already Unlocked
        return;
      }

      SkinData skinData = SkinData.GetSkinDataById(skinId);
      if (skinData == null) {
        return;
      }

      CoreGameSettings settings = CoreGameSettings.GetSettings();
      int numShardsToUnlock = skinData.rarity == SkinData.Rarity.DEFAULT
                                ? 0
                                : settings.GetSkinShardsToUnlock(skinData.rarity);
      var currentShardCount = game.CountSkinShards(skinId);
      if (currentShardCount < numShardsToUnlock) {
        throw new UnityException("CoreGame.UnlockSkin insufficient shards: " + currentShardCount + " vs " +
                                 numShardsToUnlock + " for " + skinId);
      }

      game.ModifySkinShardCount(skinId, -numShardsToUnlock);
      game.skinsManager.UnlockSkin(skinId);

      // Cleared after the change so that later perk queries don't reuse values computed before it.
      game.partialPerkCache.Clear();
      
      game.ModelEventSkinUnlocked?.Invoke(EventDataPool.instance.GetModelEventSkinUnlockedData(skinId,fromContext));
    }

    /// <summary>
    /// Throws if the skin is not owned or the shards are short. The old level is captured before
    /// UpgradeSkin, and the new one is read back afterwards for the event.
    /// </summary>
    public static void ConsumeCostAndUpgradeSkin(CoreGame game, string skinId) {
      var skin = game.skinsManager.GetSkin(skinId);
      if (skin == null) {
        throw new UnityException("[CoreGame].UpgradeSkin Skin must first be unlocked to upgrade: " + skinId);
      }
      var oldSkinLvl = skin.lvl;

      var numShardTotal = game.skinsManager.GetNumShards(skinId);
      var skinData = SkinData.GetSkinDataById(skinId);
      int numShardNext = CoreGameSettings.GetSettings().GetSkinShardsToNextLevel(skinData.rarity, skin.lvl);
      if (numShardNext > numShardTotal) {
        throw new UnityException($"[CoreGame].ConsumeCostAndUpgradeSkin insufficient shards ({skin.skinId}) {numShardTotal} vs {numShardNext}  to lvl {skin.lvl}");
      }
      game.ModifySkinShardCount(skinId,-numShardNext);

      game.skinsManager.UpgradeSkin(skinId);

      game.partialPerkCache.Clear();
      
      game.ModelEventSkinUpgraded?.Invoke(EventDataPool.instance.GetModelEventSkinUpgradedData(skinId,oldSkinLvl,game.skinsManager.GetSkin(skinId).lvl));
    }

    /// <summary>
    /// A null or empty skinId is passed to SetSkin without a data lookup. A non-empty unknown id,
    /// or missing staff, throws before anything changes.
    /// </summary>
    public static void EquipSkin(CoreGame game, string staffId, string skinId) {
      var skinData = SkinData.GetSkinDataById(skinId);
      if (!String.IsNullOrEmpty(skinId) && skinData == null) {
        throw new UnityException("[CoreGame].EquipSkin failed to find skinData: " + skinId);
      }

      var staff = game.staffManager.Get(staffId);
      if (staff == null) {
        throw new UnityException("[CoreGame].EquipSkin failed to find staff: " + staffId);
      }
      var oldSkinId = staff.skinId;
      staff.SetSkin(skinId);
      game.ModelEventSkinEquipped?.Invoke(EventDataPool.instance.GetModelEventSkinEquippedData(staffId,oldSkinId,skinId));
    }
    
    /// <summary>
    /// The event reports counts read before and after the change, not the delta passed in.
    /// </summary>
    public static void ModifySkinShardCount(CoreGame game, string skinId, int delta) {
      var oldCount = game.CountSkinShards(skinId);
      game.skinsManager.ModifyNumShards(skinId, delta);
      var newCount = game.CountSkinShards(skinId);
      
      game.ModelEventSkinShardUpdated?.Invoke(EventDataPool.instance.GetModelEventSkinShardUpdatedData(skinId,oldCount,newCount));
    }
    #endregion

    #region Pets

    /// <summary>
    /// Does nothing for an owned or unknown pet. An unlockedUntil of 0 or less adds a permanent
    /// pet. A positive value is a Unix time the limited unlock lasts until.
    /// </summary>
    public static void UnlockPet(CoreGame game, string petId, long unlockedUntil) {
      if (game.petManager.IsPetUnlocked(petId)) {
        return;
      }

      if (PetUnitData.GetById(petId) == null) {
        return;
      }

      if (unlockedUntil <= 0) {
        game.petManager.pets.Add(petId);
      } else {
        game.petManager.UnlockLimitedTimePet(petId, unlockedUntil);
      }

      game.partialPerkCache.Clear();
      
      game.ModelEventPetUnlocked?.Invoke(EventDataPool.instance.GetModelEventPetUnlockedData(petId,unlockedUntil));
    }
    #endregion
    
    #region Grow and Craft Items
    /// <summary>
    /// Unlocked once the star perk, rounded, reaches the item's starsReq. Ids that are unknown or
    /// not grow items give false.
    /// </summary>
    public static bool IsGrowItemUnlocked(CoreGame game, string growItemId) {
      GrowItemData growItemData = ItemData.GetItemById(growItemId) as GrowItemData;
      if (growItemData == null) { //Not Found
        return false;
      }
      var numStars = game.CountPerkValue(SpecType.STARS)
                         .RoundToLong();
      return numStars >= growItemData.starsReq;
    }

    /// <summary>
    /// Same star test as grow items, plus the optional decor requirement, which is checked only
    /// when the star test passes.
    /// </summary>
    public static bool IsCraftItemUnlocked(CoreGame game, string craftItemId) {
      CraftItemData craftItemData = ItemData.GetItemById(craftItemId) as CraftItemData;
      if (craftItemData == null) { //Not Found
        return false;
      }

      var numStars = game.CountPerkValue(SpecType.STARS)
                         .RoundToLong();
      bool result = numStars >= craftItemData.starsReq;
      if (result && !string.IsNullOrEmpty(craftItemData.decorIdReq)) {
        result = game.IsDecorUnlocked(craftItemData.decorIdReq);
      }
      return result;
    }

    #endregion

    #region Fairies

    /// <summary>
    /// The unlock cost is the first entry of the rarity's shard-per-level table. An unsupported
    /// rarity throws even though this is a query.
    /// </summary>
    public static bool IsCanUnlockFairy(CoreGame game, string fairyId) {
      if (game.fairyManager.GetFairy(fairyId) != null) { //Already Unlocked
        return false;
      }

      var numShard = game.CountFairyShards(fairyId);
      FairyUnitData fairyData = FairyUnitData.GetById(fairyId);
      if (fairyData == null) { //Not Found
        return false;
      }

      CoreGameSettings settings = CoreGameSettings.GetSettings();
      int numShardsToUnlock = 0;
      switch (fairyData.rarity) {
        case FairyUnitData.Rarity.COMMON:
          numShardsToUnlock = settings.fairyShardsToNextLvlCommon[0];
          break;
        case FairyUnitData.Rarity.RARE:
          numShardsToUnlock = settings.fairyShardsToNextLvlRare[0];
          break;
        case FairyUnitData.Rarity.EPIC:
          numShardsToUnlock = settings.fairyShardsToNextLvlEpic[0];
          break;
        default:
          SkyDebug.Log($"[SanctuaryFairyAISubControllerExtension].MakeFairy Unsupported Rarity: {fairyData.rarity}");
          throw new UnityException("UnsupportedRarity");
      }

      if (numShard < numShardsToUnlock) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Uses the same rarity table as IsCanUnlockFairy, so the amount deducted matches the amount
    /// that was checked.
    /// </summary>
    public static void UnlockFairy(CoreGame game, string fairyId) {
      if (!IsCanUnlockFairy(game, fairyId)) {
        //This makes sure that the cost is negated only once
        return;
      }

      FairyUnitData fairyData = FairyUnitData.GetById(fairyId);
      int numShardsToUnlock = 0;
      CoreGameSettings settings = CoreGameSettings.GetSettings();
      switch (fairyData.rarity) {
        case FairyUnitData.Rarity.COMMON:
          numShardsToUnlock = settings.fairyShardsToNextLvlCommon[0];
          break;
        case FairyUnitData.Rarity.RARE:
          numShardsToUnlock = settings.fairyShardsToNextLvlRare[0];
          break;
        case FairyUnitData.Rarity.EPIC:
          numShardsToUnlock = settings.fairyShardsToNextLvlEpic[0];
          break;
        default:
          SkyDebug.Log($"[SanctuaryFairyAISubControllerExtension].MakeFairy Unsupported Rarity: {fairyData.rarity}");
          throw new UnityException("UnsupportedRarity");
      }

      game.ModifyFairyShardCount(fairyId, -numShardsToUnlock);
      game.fairyManager.UnlockFairy(fairyId);

      game.partialPerkCache.Clear();
      
      game.ModelEventFairyUnlocked?.Invoke(EventDataPool.instance.GetModelEventFairyUnlockedData(fairyId));
    }

    /// <summary>
    /// Requires an owned, known fairy below the global max level, with at least enough shards for
    /// its rarity and current level.
    /// </summary>
    public static bool IsCanUpgradeFairy(CoreGame game, string fairyId) {
      var fairy = game.fairyManager.GetFairy(fairyId);
      if (fairy == null) { //Not have fairy
        return false;
      }

      FairyUnitData fairyData = FairyUnitData.GetById(fairyId);
      if (fairyData == null) { //Doesn't exist
        return false;
      }

      var skinLevel = fairy.lvl;
      var settings = CoreGameSettings.GetSettings();
      if (skinLevel >= settings.GetFairyMaxLvl()) {
        return false;
      }

      var numShard = game.CountFairyShards(fairyId);
      var numShardToNext = settings.GetFairyShardsToNextLevel(fairyData.rarity, fairy.lvl);
      return numShard >= numShardToNext;
    }

    /// <summary>
    /// Silently returns when the upgrade isn't allowed. Otherwise it deducts shards and raises the
    /// level by one, capped at the max. The event reports the old and new levels.
    /// </summary>
    public static void ConsumeCostAndUpgradeFairy(CoreGame game, string fairyId) {
      if (!IsCanUpgradeFairy(game, fairyId)) {
        return;
      }
      CoreGameSettings settings = CoreGameSettings.GetSettings();
      FairyUnitData fairyData = FairyUnitData.GetById(fairyId);
      Fairy fairy = game.fairyManager.GetFairy(fairyId);
      int numShardToUpgrade = settings.GetFairyShardsToNextLevel(fairyData.rarity, fairy.lvl);
      game.ModifyFairyShardCount(fairyId, -numShardToUpgrade);

      
      
      int oldFairyLvl = fairy.lvl;
      fairy.lvl = (short)Mathf.Min(settings.GetFairyMaxLvl(), fairy.lvl + 1);
      int newFairyLvl = fairy.lvl;
      
      game.partialPerkCache.Clear();
      
      game.ModelEventFairyUpgraded?.Invoke(EventDataPool.instance.GetModelEventFairyUpgradedData(fairyId,oldFairyLvl,newFairyLvl));
    }

    /// <summary>
    /// Only the first quest of the given type is marked claimed and removed. The break after
    /// RemoveAt keeps the loop from going on over shifted indexes.
    /// </summary>
    public static void CompleteQuest(CoreGame game, QuestType questType) {
      for (int i = 0; i < game.questManager.quests.Count; i++) {
        var quest = game.questManager.quests[i];
        if (quest.questType == questType) {
          quest.isRewardClaimed = true;
          game.questManager.quests.RemoveAt(i);
          
          game.ModelEventQuestCompleted?.Invoke(EventDataPool.instance.GetModelEventQuestCompletedData(quest));
          break;
        }
      }
    }

    #endregion
    
    #region Decor

    /// <summary>
    /// As with skin shards, the event reports counts read before and after the change.
    /// </summary>
    public static void ModifyDecorShardCount(CoreGame game, string decorId, int delta) {
      var oldCount = game.CountDecorShards(decorId);
      game.decorSlotsManager.ModifyDecorShardCount(decorId, delta);
      var newCount = game.CountDecorShards(decorId);
      
      game.ModelEventDecorShardUpdated?.Invoke(EventDataPool.instance.GetModelEventDecorShardUpdatedData(decorId,oldCount,newCount));
    }

    /// <summary>
    /// Owned or unknown decor gives false. isCheckCost and isCheckReq let callers skip the cost or
    /// requirement test, and null requirements count as met.
    /// </summary>
    public static bool IsCanUnlockDecor(CoreGame game, string decorId, bool isCheckReq,bool isCheckCost) {
      if (game.IsDecorUnlocked(decorId)) {
        return false;
      }

      DecorData decorData = DecorData.GetDecorById(decorId);
      if (decorData == null) {
        return false;
      }
      if (isCheckCost && game.IsHaveEnough(decorData.GetCosts(game)) == false) {
        return false;
      }
      bool result = true;
      if (isCheckReq&& decorData.requirements != null) {
        foreach (var requirement in decorData.requirements) {
          if (game.IsUnlockRequirementMet(requirement) == false) {
            result = false;
            break;
          }
        }
      }

      return result;
    }
    #endregion


    #region LiveEvent

    /// <summary>
    /// Always stores the new season data and raises the update event. Only a change of id, to or
    /// from null included, resets the per-event state and snapshots MAX_TRUCK_PROFIT as the
    /// starting tip cap. With the same id, the data is replaced without a reset.
    /// </summary>
    public static void SetLiveEventSeasonData(CoreGame game, LiveEventSeasonData liveEventSeasonData) {
      LiveEventSeasonData oldLiveEventSeasonData = game.liveEventManager.liveEventSeasonData;
      game.liveEventManager.liveEventSeasonData = liveEventSeasonData;
      string newId = null;
      if (liveEventSeasonData != null) {
        newId = liveEventSeasonData.id;
      }
      if (game.liveEventManager.liveEventId != newId) {
        game.liveEventManager.liveEventId = newId;
        game.liveEventManager.maxAcornTipsAtStart = game.CountPerkValue(SpecType.MAX_TRUCK_PROFIT);
        
        //Just zero out the progresses and versions
        game.liveEventManager.ResetOfferPurchaseCount();
        game.liveEventManager.ResetConsumablesCount();
        game.liveEventManager.ResetDataStore();
        game.liveEventManager.tokenCount = SkyNum.Zero;
        game.guestsManager.unlockedLiveEventLimitedTimeGuests.Clear();
        game.guestsManager.availableLiveEventLimitedTimeGuests.Clear();
        if (liveEventSeasonData != null) {
          game.liveEventManager.eventTokenType = liveEventSeasonData.eventTokenType;
        } else {
          game.liveEventManager.eventTokenType = SpecType.NULL;
        }
      }

      game.ModelEventLiveEventUpdated?.Invoke(EventDataPool.instance.GetModelEventLiveEventUpdatedData(oldLiveEventSeasonData,liveEventSeasonData));
    }
    
    #endregion
    
  }
}
