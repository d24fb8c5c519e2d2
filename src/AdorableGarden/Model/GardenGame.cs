using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The garden's model: its floors, crops, units and economy.
    /// </summary>
    public partial class GardenGame : CoreGame
    {
        /// <summary>
        /// When the daily purchase counts next reset (unix seconds): a day after the last reset,
        /// or at the next start of day in LA once today's reset has run.
        /// </summary>
        public long GetNextDailyPurchaseResetAt()
        {
            long resetAt = storeManager.lastDailyPurchaseResetAt;
            if (ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds() - resetAt < Util.IdleGameUtil.SECONDS_PER_DAY)
            {
                return ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds() + Util.IdleGameUtil.SECONDS_PER_DAY;
            }
            return resetAt + Util.IdleGameUtil.SECONDS_PER_DAY;
        }

        /// <summary>
        /// Sets the heart level; a rise is reported.
        /// </summary>
        public void SetHeartLvl(int heartLvl)
        {
            int oldLvl = playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0);
            playerStatsManager.SetPlayerStat(PlayerStat.HeartLvl, heartLvl);
            if (heartLvl > oldLvl)
            {
                ModelEventHeartLvlUp?.Invoke(EventDataPool.instance.GetModelEventHeartLvlUpData(oldLvl, heartLvl));
            }
        }

        public IdleNum GetHeartLvlPerkValue(SpecType specType) => GetHeartLvlPerkValue(playerStatsManager, specType);

        /// <summary>
        /// True for a floor of this garden that has been opened (its level is 0 or more).
        /// </summary>
        public bool IsFloorUnlocked(string floorId)
        {
            return floorManager.floors.TryGetValue(floorId, out Floor floor) && floor.lvl >= 0;
        }

        /// <summary>
        /// The value of the newest heart-level perk of specType at or below the heart level (each
        /// perk's values grow with its drops); 1, a multiplier that changes nothing, when none is
        /// unlocked.
        /// </summary>
        public static IdleNum GetHeartLvlPerkValue(PlayerStatsManager playerStatsManager, SpecType specType)
        {
            HeartLvlTemplate template = HeartLvlTemplate.GetHeartLvlTemplate();
            for (int heartLvl = playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0); heartLvl > 0; heartLvl--)
            {
                LootChest perk = template.GetPerkAtLvl(heartLvl);
                if (perk.specType == specType)
                {
                    return perk.dropCount;
                }
            }
            return IdleNum.one;
        }
        public Action<ModelEventDailyStreakChangedData> ModelEventDailyStreakChanged;
        public string gardenTemplateId;
        public FloorManager floorManager = new FloorManager();
        public QuestManager questManager = new QuestManager();
        public BattlePassManager battlePassManager = new BattlePassManager();
        public Action<ModelEventBattlePassPointsUpdatedData> ModelEventBattlePassPointsUpdated;
        /// <summary>
        /// The garden chapter's quests in order; questManager.questsCompleted indexes the next one.
        /// </summary>
        public Quest[] cachedQuests;
        /// <summary>
        /// Every unit change on any floor (entered, moved, state changed...).
        /// </summary>
        public Action<EventData> ModelEventUnit;

        /// <summary>
        /// Adds a floor for each floor of the garden template: the lounge open at level 0, crop
        /// floors locked.
        /// </summary>
        public void InitFloors(GardenTemplate gardenTemplate)
        {
            gardenTemplateId = gardenTemplate.templateId;
            for (int i = 0; i < gardenTemplate.GetNumFloors(); i++)
            {
                Floor floor = new Floor(gardenTemplate.GetFloorByIndex(i).defId) { lvl = i == 0 ? 0 : -1 };
                floor.ModelEvent = eventData => ModelEventUnit?.Invoke(eventData);
                floorManager.floors.Add(floor.floorId, floor);
            }
        }

        public override Unit GetUnit(long instanceId)
        {
            foreach (Floor floor in floorManager.floors.Values)
            {
                Unit unit = floor.unitsManager.Get(instanceId);
                if (unit != null)
                {
                    return unit;
                }
            }
            return null;
        }

        public override long GetUnitIdByTemplateId(string templateId)
        {
            foreach (Floor floor in floorManager.floors.Values)
            {
                long instanceId = floor.unitsManager.GetByTemplateId(templateId);
                if (instanceId >= 0)
                {
                    return instanceId;
                }
            }
            return -1L;
        }

        /// <summary>
        /// Adds (or with a negative delta takes) battle-pass points and reports the new total;
        /// src names what earned them.
        /// </summary>
        public void BattlePassModifyPoints(int delta, string src)
        {
            int oldValue = battlePassManager.points;
            battlePassManager.points += delta;
            ModelEventBattlePassPointsUpdated?.Invoke(new ModelEventBattlePassPointsUpdatedData { oldValue = oldValue, newValue = battlePassManager.points, src = src });
        }

        /// <summary>
        /// The id of the floor the unit is on, or null.
        /// </summary>
        public string GetFloorIdByUnitId(long instanceId)
        {
            foreach (Floor floor in floorManager.floors.Values)
            {
                if (floor.unitsManager.Get(instanceId) != null)
                {
                    return floor.floorId;
                }
            }
            return null;
        }

        public Action<ModelEventNameChangedData> ModelEventNameChanged;
        public SettingsManager settingsManager = new SettingsManager();
        public AutoUpgradeOption cachedAutoUpgradeOption;
        public Action<ModelEventBlueprintCraftedData> ModelEventBlueprintCrafted;

        /// <summary>
        /// Whether either avatar has the gear on.
        /// </summary>
        public bool IsGearEquipped(long gid)
        {
            foreach (Avatar avatar in new[] { avatarManager.you, avatarManager.partner })
            {
                if (avatar.gHeadId == gid || avatar.gBodyGid == gid || avatar.gTransportGid == gid)
                {
                    return true;
                }
            }
            return false;
        }

        public Gear CreateNewGear(string templateId)
        {
            Gear gear = new Gear { gid = gearManager.nextGid++, templateId = templateId };
            gearManager.equipments.Add(gear.gid, gear);
            ModelEventGearAdded?.Invoke(new ModelEventGearAddedData { gid = gear.gid });
            return gear;
        }

        /// <summary>
        /// Raises the gear by lvlUps levels and sets the xp it holds toward the next one.
        /// </summary>
        public void LevelUpGear(long gid, int lvlUps, IdleNum xp)
        {
            Gear gear = gearManager.GetGear(gid);
            int oldLvl = gear.lvl;
            gear.lvl += lvlUps;
            gear.xp = xp;
            ModelEventGearLvlUp?.Invoke(new ModelEventGearLvlUpData { gid = gid, oldLvl = oldLvl, newLvl = gear.lvl });
        }

        public void RemoveEquipementByIds(List<long> gids)
        {
            ModelEventEquipementRemovedData removedData = new ModelEventEquipementRemovedData();
            foreach (long gid in gids)
            {
                if (gearManager.equipments.TryGetValue(gid, out Equipment removed))
                {
                    removedData.removed.Add(removed);
                }
                gearManager.equipments.Remove(gid);
            }
            ModelEventEquipementRemoved?.Invoke(removedData);
        }

        /// <summary>
        /// Adds (or with a negative delta spends) an outfit's shards; the count never drops below 0.
        /// </summary>
        public void ModifyOutfitShardCount(string outfitTemplateId, int delta)
        {
            Outfit outfit = outfitManager.GetOrAdd(outfitTemplateId);
            int oldCount = outfit.shards;
            outfit.shards = Math.Max(0, outfit.shards + delta);
            ModelEventOutfitShardCountChanged?.Invoke(new ModelEventOutfitShardCountChangedData { templateId = outfitTemplateId, oldCount = oldCount, newCount = outfit.shards });
        }

        /// <summary>
        /// Raises an outfit's level by lvls without touching its shards.
        /// </summary>
        public void OutfitLvlUpOnly(string outfitTemplateId, int lvls)
        {
            Outfit outfit = outfitManager.GetOrAdd(outfitTemplateId);
            int oldLvl = outfit.lvl;
            outfit.lvl += lvls;
            ModelEventOutfitLvl?.Invoke(new ModelEventOutfitLvlData { templateId = outfitTemplateId, oldLvl = oldLvl, newLvl = outfit.lvl });
        }
    }
}
