/*
 * Helpers that drive a yard game's model: they place starting decor, unlock and upgrade decor
 * slots, move resource counts, and fill or claim item boxes. Loot chests pass through
 * IsHaveEnough, ConsumeCost and GrantLoot; resource-type chests end in ModifyResourceCount, which
 * clamps the stored count and raises the resource-updated event. Decor-slot state lives in the
 * game's decorSlotsManager and is checked against slot templates found through the yard's
 * template. Most state changes raise a model event on the game, with data taken from the shared
 * event data pool.
 */
using Miraren.Analytics;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
  public static class YardGameExt
  {
    public static void Initialize(YardGame game, YardSaveGame yardSaveGame, MetaSaveGame metaSaveGame)
    {
      YardTemplate yardTemplate = YardTemplate.GetById(game.yardTemplateId);
      // DecorSlots
      foreach (string decorSlotId in yardTemplate.decorSlotIds)
      {
        DecorSlotTemplate decorSlotTemplate = DecorSlotTemplate.GetById(decorSlotId);
        bool isHasInitialDecor = !string.IsNullOrEmpty(decorSlotTemplate.initialDecorId);
        bool isHaveDecorSlot = game.decorSlotsManager.GetDecorSlotById(decorSlotId) != null;
        // A slot is filled only when its template names starting decor and the manager holds no
        // slot for it yet, so a slot already in the manager keeps its decor.
        if (!isHasInitialDecor || isHaveDecorSlot)
          continue;
        DecorSlot decorSlot = game.decorSlotsManager.GetOrAddDecorSlotById(decorSlotId);
        decorSlot.curDecorId = decorSlotTemplate.initialDecorId;
      }
    }

    public static void PostInitialize(YardGame game, YardSaveGame yardSaveGame, MetaSaveGame metaSaveGame)
    {
      YardTemplate yardTemplate = YardTemplate.GetById(game.yardTemplateId);
      foreach (string decorSlotId in yardTemplate.decorSlotIds)
      {
        DecorSlot decorSlot = game.decorSlotsManager.GetDecorSlotById(decorSlotId);
        // A slot whose current tier is above its chosen tier has an upgrade not yet chosen; the
        // loop raises the event for the first such slot in template order and stops, so at most
        // one event fires.
        if (decorSlot == null || decorSlot.curTier <= decorSlot.choosenTier)
          continue;
        game.ModelEventDecorSlotUpgraded?.Invoke(EventDataPool.instance.GetModelEventDecorSlotUpgradedData(decorSlotId, decorSlot.choosenTier, decorSlot.curTier));
        break;
      }
      return;
    } // func

    public static float GetMoveSpeed ( YardGame game, Unit unit )
    {
      // The unit's speed stat scales its base speed: a stat of 1.5 with a base of 2 gives 3.
      return (float)(double)unit.movespeed.GetValue() * UnitUtil.GetUnitBaseMoveSpeed( unit );
    }

    public static bool IsReadyToHeartLvlUp ( YardGame game )
    {
      // With no stored heart level the player counts as level 0, and the cost read below is the
      // one for leaving that level.
      int curHeartLvl = game.playerStatsManager.GetPlayerStat<int>( PlayerStat.HEART_LVL, 0 );
      HeartLvlTemplate heartLvlTemplate = HeartLvlTemplate.GetHeartLvlTemplate();
      int cost = heartLvlTemplate.GetHeartsToNextLvl( curHeartLvl );
      LootChest buyGem = LootChest.ChestHeart( new IdleNum( cost ) );
      // True when the heart resource held is at least the cost; 50 hearts against a cost of 50 is
      // enough.
      return game.metaResourceManager.Get( SpecType.HEART ) >= cost;
    }

    public static void GrantLoot(YardGame game, LootChest reward, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null)
    {
      // Only types strictly between the two general-resource bounds count as resources; both
      // bounds themselves fall through to the later branches.
      if ( reward.specType > SpecType.RES_GENERAL_BEGIN && reward.specType < SpecType.RES_GENERAL_END )
      {
        game.ModifyResourceCount( reward.specType, reward.dropCount, src, secondaryContext );
      }
      else if (reward.specType == SpecType.DECOR)
      {
        // For decor rewards prop1 is used as the decor slot id and dropType as the decor id, so
        // the slot must already exist or SetDecor throws.
        SetDecor(game, reward.prop1, reward.dropType);
      }
      else
        throw new UnityEngine.UnityException("[YardGameExt].GrantLoot Unsupported Spec Type: " + reward.specType);
    }

    public static void ConsumeCost(YardGame game, LootChest cost)
    {
      if (cost == null) return;
      if ( cost.specType > SpecType.RES_GENERAL_BEGIN && cost.specType < SpecType.RES_GENERAL_END )
      {
        // The cost is applied as a negative delta, so a cost of 30 removes 30 and the stored count
        // stops at 0 rather than going negative.
        game.ModifyResourceCount(cost.specType, IdleNum.zero - cost.dropCount, AnalyticsSource.CONSUME);
      }
      else
        throw new UnityEngine.UnityException("[YardGameExt].ConsumeCost unhandled type: " + cost.specType);
    }

    public static bool IsHaveEnough ( YardGame game, LootChest chest )
    {
      // A null chest or one of type NONE costs nothing, so both count as affordable; any type
      // outside the resource range other than NONE throws.
      if ( chest == null )
        return true;
      if ( chest.specType > SpecType.RES_GENERAL_BEGIN && chest.specType < SpecType.RES_GENERAL_END )
      {
        return game.metaResourceManager.Get( chest.specType ) >= chest.dropCount;
      }
      else if ( chest.specType == SpecType.NONE )
      {
        return true;
      }
      else
        throw new UnityException( "[YardGameExt].IsHaveEnough unsupportedType: " + chest.specType );
    }

    public static bool IsRequirementMet(YardGame game, LootChest req)
    {
      return false;
    }

    // ----------------
    // Resources
    // ----------------
    public static void ModifyResourceCount(YardGame game, SpecType specType, IdleNum delta, TemplateObject[] fromObjs, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null)
    {
      // A zero delta returns before any change, so no resource-updated event is raised for it.
      if (delta == 0)
        return;
      ResourceManager resourceManager = null;
      if (specType > SpecType.RES_GENERAL_BEGIN && specType < SpecType.RES_GENERAL_END)
      {
        resourceManager = game.metaResourceManager;
      }
      if (resourceManager != null)
      {
        // The previous value is read before the stored entry is touched, so the event carries the
        // count as it was before this change.
        IdleNum prevValue = game.GetResourceCount(specType);
        if (!resourceManager.resources.ContainsKey(specType))
          resourceManager.resources.Add(specType, IdleNum.zero);
        resourceManager.resources[specType] += delta;
        // Counts clamp at zero: 5 plus a delta of -8 gives -3, which is stored as 0, and the event
        // still reports the full -8 delta.
        if (resourceManager.resources[specType] <= IdleNum.zero)
          resourceManager.resources[specType] = IdleNum.zero;
        resourceManager.resources[specType] = IdleNumUtil.RoundBelow1K(resourceManager.resources[specType]);
        IdleNum newValue = game.GetResourceCount(specType);
        game.OnModelEventResourceUpdated(EventDataPool.instance.GetModelEventResourceUpdatedData(specType, prevValue, newValue, delta, fromObjs, src, secondaryContext));
      }
      else
        throw new UnityEngine.UnityException("[YardGameExt].ModifyResourceCount Unsupported type: " + specType);
    }

    public static bool IsDecorSlotUnlocked ( YardGame game, string decorSlotId )
    {
      DecorSlot decorSlot = game.decorSlotsManager.GetDecorSlotById( decorSlotId );
      if ( decorSlot == null )
        return false;
      // A slot that exists in the manager counts as unlocked only at tier 0 or higher.
      return decorSlot.curTier >= 0;
    }

    public static bool IsCanUpgradeDecorSlotTo ( YardGame game, string decorSlotId, int newDecorSlotTier )
    {
      if ( !IsDecorSlotUnlocked( game, decorSlotId ) )
        return false;
      DecorSlot decorSlot = game.decorSlotsManager.GetDecorSlotById( decorSlotId );
      // Only the next tier is allowed: from tier 2, tier 3 passes and tier 4 fails.
      if ( decorSlot.curTier + 1 != newDecorSlotTier )
        return false;
      DecorSlotTemplate decorSlotTemplate = DecorSlotTemplate.GetById( decorSlotId );
      if ( decorSlotTemplate == null )
      {
        return false;
      }
      // Tiers are indexes into the template's tier list, so with 4 tiers the highest reachable
      // tier is 3.
      return newDecorSlotTier < decorSlotTemplate.tiers.Count;
    }

    public static void UnlockDecorSlot ( YardGame game, string decorSlotId )
    {
      if ( IsDecorSlotUnlocked( game, decorSlotId ) )
        throw new UnityEngine.UnityException( "[YardGameExt].UnlockDecor decorSlot Already unlocked: " + decorSlotId );
      YardTemplate yardTemplate = YardTemplate.GetById( game.yard.templateId );
      if ( !yardTemplate.IsHasDecorSlot( decorSlotId ) )
        throw new UnityEngine.UnityException( "[YardGameExt].UnlockDecor Attempt to unlock: " + decorSlotId + " but yard does not have it: " + game.yard.templateId );

      // The slot is created if needed, put at tier 0 with its decor cleared, and the event reports
      // the move from tier -1 to 0.
      DecorSlot decorSlot = game.decorSlotsManager.GetOrAddDecorSlotById( decorSlotId );
      decorSlot.curTier = 0;
      decorSlot.curDecorId = null;
      game.ModelEventDecorSlotUpgraded?.Invoke( EventDataPool.instance.GetModelEventDecorSlotUpgradedData( decorSlotId, -1, 0 ) );
    }

    public static void UpgradeDecorSlot ( YardGame game, string decorSlotId, int newTier )
    {
      DecorSlot decorSlot = game.decorSlotsManager.GetDecorSlotById( decorSlotId );
      if ( decorSlot == null )
        throw new UnityEngine.UnityException( "[YardGameExt].UpgradeDecorSlot expected decorSlot to be unlocked: " + decorSlotId );

      // Asking for the tier the slot already has returns early without raising the upgrade event.
      if ( newTier == decorSlot.curTier )
        return;

      int curTier = decorSlot.curTier;
      decorSlot.curTier = newTier;
      // The tier is not checked against the template here, so callers check it first, for example
      // with IsCanUpgradeDecorSlotTo.
      game.ModelEventDecorSlotUpgraded?.Invoke( EventDataPool.instance.GetModelEventDecorSlotUpgradedData( decorSlotId, curTier, newTier ) );
    }

    public static void SetDecor ( YardGame game, string decorSlotId, string decorId )
    {
      DecorSlot decorSlot = game.decorSlotsManager.GetDecorSlotById( decorSlotId );
      if ( decorSlot == null )
        throw new UnityEngine.UnityException( "[YardGameExt].SetDecor expected decorSlot to be unlocked: " + decorSlotId );

      if ( decorSlot.curDecorId != decorId )
      {
        decorSlot.curDecorId = decorId;
      }

      // The decor-updated event is raised even when the slot already held this decor.
      game.ModelEventDecorUpdated?.Invoke( EventDataPool.instance.GetModelEventDecorUpdatedData( decorSlotId, decorSlot.curDecorId, decorId ) );
    }

    public static int GetNumUpgradesReady ( YardGame game )
    {
      // A fully upgraded yard reports 1 here, before the cached upgrade choices are looked at.
      if ( IsYardFullyUpgraded( game ) )
        return 1;

      // When the cached choices are not valid, 0 is reported rather than counting stale choices.
      if ( !DecorSlotAISubControllerExt.IsCachedLootChoicesValid( game ) )
      {
        return 0;
      }

      int count = 0;
      foreach ( LootChoice lootChoice in game.decorUpgradeChoices )
      {
        // Only the first cost option of each choice is checked, so a choice counts as ready when
        // the player can pay that option.
        if ( IsHaveEnough( game, lootChoice.costOptions[0] ) )
        {
          count++;
        }
      }
      return count;
    }

    public static bool IsYardFullyUpgraded ( YardGame game )
    {
      foreach ( string decorSlotId in YardTemplate.GetById( game.yardTemplateId ).decorSlotIds )
      {
        DecorSlotTemplate decorSlotTemplate = DecorSlotTemplate.GetById( decorSlotId );
        DecorSlot decorSlot = game.decorSlotsManager.GetDecorSlotById( decorSlotTemplate.templateId );
        if ( decorSlot == null )
        {
          return false;
        }
        // Each slot must be at its template's last tier: with 4 tiers, curTier must be at least 3;
        // a missing slot fails at once, and a yard with no decor slots counts as fully upgraded.
        if ( decorSlot.curTier < decorSlotTemplate.tiers.Count - 1 )
        {
          return false;
        }
      }
      return true;
    }

    public static bool IsYardAllDecorsChosen ( YardGame game )
    {
      foreach ( string decorSlotId in YardTemplate.GetById( game.yardTemplateId ).decorSlotIds )
      {
        DecorSlotTemplate decorSlotTemplate = DecorSlotTemplate.GetById( decorSlotId );
        DecorSlot decorSlot = game.decorSlotsManager.GetDecorSlotById( decorSlotTemplate.templateId );
        if ( decorSlot == null )
        {
          return false;
        }
        // A slot whose chosen tier is behind its current tier still has a decor to pick, which
        // makes the whole yard not done.
        if ( decorSlot.choosenTier < decorSlot.curTier )
        {
          return false;
        }
      }
      return true;
    }

    public static LootChest[] GetPrestigeRewards ( YardGame gardenGame )
    {
      // The prestige reward is always one chest of 40 gems, whatever the game's state.
      return new LootChest[] { LootChest.ChestGems( 40 ) };
    }

    public static IdleNum GetItemBoxValue ( YardGame game, string itemBoxId )
    {
      // The box is created if absent, so reading a value also adds an empty box to the manager.
      ItemBox itemBox = game.itemBoxManager.GetOrAddItemBox(itemBoxId);
      return itemBox.totalItemValue;
    }

    public static void UpdateItemBox(YardGame game, string itemBoxId, IdleNum totalItemValue)
    {
      ItemBox itemBox = game.itemBoxManager.GetOrAddItemBox(itemBoxId);
      int oldNumItems = itemBox.numItems;
      IdleNum prevItemValue = itemBox.totalItemValue;
      // A box holds either one item or none: any positive value gives 1 item and zero gives 0.
      if (totalItemValue > 0)
        itemBox.numItems = 1;
      else
        itemBox.numItems = 0;
      itemBox.totalItemValue = totalItemValue;
      // The event carries both old and new item counts and values, and a zero position vector.
      game.ModelEventItemBoxUpdated?.Invoke(
        EventDataPool.instance.GetModelEventItemBoxUpdatedData(itemBoxId,
        oldNumItems, itemBox.numItems, prevItemValue, totalItemValue, new Vector2()));
    } // func

    public static void ClaimItemBox ( YardGame game, string itemBoxId )
    {
      YardTemplate yardTemplate = YardTemplate.GetById( game.yardTemplateId );
      ItemBoxDef itemBoxDef = yardTemplate.GetItemBoxDefById( itemBoxId );

      ItemBox itemBox = game.itemBoxManager.GetOrAddItemBox( itemBoxId );
      int numItems = itemBox.numItems;
      IdleNum totalItemValue = itemBox.totalItemValue;

      // The stored value is granted as the resource type named by the yard's box definition, then
      // the box is emptied; this order matters because UpdateItemBox overwrites the stored value.
      GrantLoot( game, new LootChest( itemBoxDef.specType, totalItemValue ), AnalyticsSource.ITEM_BOX_CHEST );
      UpdateItemBox( game, itemBoxId, IdleNum.zero );

    } // func

  } // class
} // namespace Miraren.AdorableGarden.Model
