using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EventDataPool = Miraren.AdorableGarden.EventsData.EventDataPool;
using AnalyticsSource = Miraren.Analytics.AnalyticsSource;
using SkyStore = Miraren.SkyStore;
using UIUtil = Miraren.UI.UIExtensions;
using Miraren.UI;
using Miraren.Analytics;
using Miraren.Ads;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.AI
{
    public abstract class PetEventController 
    {
        public const string CRATE_KEY_SMALL = "RSIZE_S";
        public const string CRATE_KEY_MID = "RSIZE_M";
        public const string CRATE_KEY_SPECIAL = "RSIZE_SP";
        public const int CRATE_SMALL_AMOUNT = 1;
        public const int CRATE_MID_AMOUNT = 5;
        public const int CRATE_SPECIAL_AMOUNT = 15;
        public const int CRATE_ADS_MULTIPLIER = 2;
        public const int CRATE_GEMS_MULTIPLIER = 4;
        public const int CRATE_GEMS_MULTIPLIER_COST = 15;
        protected const int PET_MAX_EVO_TIERS = 9;
        
        protected PetEventType supportedType;
        
        List<int> EXP_PER_TIER = new List<int>()
        {
            120,
            470,
            590,
            736,
            1030,
            1200,
            1600,
            2100
        };
        
        List<List<LootChest>> REWARDS_PER_TIER = new List<List<LootChest>>()
        {
            new List<LootChest>
            {
                LootChest.ChestGems(3), 
                LootChest.ChestLootboxKeyOutfitSmall(1),
                LootChest.ChestVoucher(5),
                LootChest.ChestLootboxKeyOutfitLarge(1),
            },
            
            new List<LootChest>
            {
                LootChest.ChestVoucher(5),
                LootChest.ChestLootboxKeyOutfitSmall(1),
                LootChest.ChestGems(3),
                LootChest.ChestSkipAdTix(2),
                LootChest.ChestHoney(100)
            },
            
            new List<LootChest>
            {
                LootChest.ChestGems(5),
                LootChest.ChestLootboxKeyOutfitSmall(1),
                LootChest.ChestVoucher(5),
                LootChest.ChestSkipAdTix(2),
                LootChest.ChestLootboxKeyOutfitLarge(1),
            },
            
            new List<LootChest>
            {
                LootChest.ChestVoucher(10),
                LootChest.ChestGoldTokenLarge(1),
                LootChest.ChestLootboxKeyOutfitSmall(1),
                LootChest.ChestGems(5),
                LootChest.ChestHoney(150)
            },
            
            new List<LootChest>
            {
                LootChest.ChestGems(5),
                LootChest.ChestLootboxKeyOutfitSmall(1),
                LootChest.ChestVoucher(15),
                LootChest.ChestSkipAdTix(2),
                null,
            },
            
            new List<LootChest>
            {
                LootChest.ChestVoucher(15),
                LootChest.ChestGoldTokenLarge(1),
                LootChest.ChestLootboxKeyOutfitSmall(1),
                LootChest.ChestGems(10),
                null,
            },
            
            new List<LootChest>
            {
                LootChest.ChestGems(10),
                LootChest.ChestLootboxKeyOutfitSmall(1),
                LootChest.ChestVoucher(20),
                LootChest.ChestSkipAdTix(2),
                null,
            },
            
            new List<LootChest>
            {
                LootChest.ChestVoucher(20),
                LootChest.ChestGoldTokenLarge(1),
                LootChest.ChestLootboxKeyOutfitSmall(1),
                LootChest.ChestGems(20),
                null,
            }
        };
        
        public PetEventController(PetEventType supportedType)
        {
        	this.supportedType = supportedType;
        }
        
        public static PetEventController GetCurPetEventController(BaseGame game)
        {
            var def = PetEventDef.GetById(game.petEventManager.eventId);
			if (def == null) 
				return null;
            return GetPetEventController(def.type);
        }

        static Dictionary<PetEventType, PetEventController> controllers = new Dictionary<PetEventType, PetEventController>();
        static Dictionary<PetEventType, Type> eventTypeToControllerType = new Dictionary<PetEventType, Type>()
        {
            {PetEventType.Generic, typeof(PetEventGenericController)},
        };

        public static PetEventController GetPetEventController(PetEventType eventType)
        {
            if (!controllers.ContainsKey(eventType))
            {
                if (!eventTypeToControllerType.ContainsKey(eventType))
                    throw new UnityException("[PetEventController].GetPetEventController Unsupported Type: " + eventType);

                var controller = (PetEventController)Activator.CreateInstance(eventTypeToControllerType[eventType]);
                controllers.Add(eventType, controller);
            }

            if (!controllers.ContainsKey(eventType))
                throw new UnityException("[PetEventController].GetPetEventController Unsupported Type: " + eventType);

            return controllers[eventType];
        }

        public virtual PetEventType GetSupportedPetEvent()
        {
            return supportedType;
        }
        
        public virtual void OnUpdateFourFPS(GardenLogicContext context, float deltaTime)
        {
	        RefreshBearStatus(context);
        }
        
        public virtual void OnUpdate(GardenLogicContext context, float deltaTime)
        {
	        
        }

        public virtual void OnPetEventStart(GardenLogicContext context, PetEventDef newEvent)
        {
            context.View.GetSubView<ResourcesSubView>().AddOrGetHiddenResourceView(SpecType.RESOURCE_PET_EVENT_CRATE_CHARGE);
            ViewUIUtil.AddTextSpriteAsset(GetTextSpriteAsset());
        }

        public virtual void OnPetEventEnd(GardenLogicContext context, PetEventDef oldEvent)
        {
	        var template = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId);
            for (var fI = 1; fI < template.GetNumFloors(); fI++)
            {
                var floorDef = template.GetFloorByIndex(fI);
                var floor = context.Game.floorManager.GetFloor(floorDef.defId);
                if (floor.itemsManager == null || floor.itemsManager.items == null)
                    continue;
                
                List<long> itemIdToRemove = new List<long>();
                foreach (var item in floor.itemsManager.items)
                {
                    var chest = item.Value.chest;
                    if (chest == null || chest.specType != SpecType.RESOURCE_PET_EVENT_CRATE_CHARGE)
                        continue;
                    
                    itemIdToRemove.Add(item.Key);
                }

                foreach (var itemId in itemIdToRemove)
                {
                    floor.itemsManager.RemoveItem(itemId);
                }
            }
            
            context.View.GetSubView<ResourcesSubView>().RemoveHiddenResourceView(SpecType.RESOURCE_PET_EVENT_CRATE_CHARGE);
            ViewUIUtil.RemoveTextSpriteAsset(GetTextSpriteAsset());
        }
        
        public virtual void OnFloorUnlocked(GardenLogicContext context, string floorId)
        {
	        var def = PetEventDef.GetById(context.Game.petEventManager.eventId);
	        if (def == null || 
	            !def.IsActive()) 
		        return;

	        var randVal = context.game.rng.Range(0f, 1f);
	        var dropCount = 0;
	        if (randVal <= 0.5f)
	        {
		        dropCount = 2;
	        }
	        else
	        {
		        dropCount = 3;
	        }
	        var maxDroppableCrateCount = context.Game.petEventManager.GetFloorCrateCharges();
	        dropCount = Mathf.Min(dropCount, maxDroppableCrateCount);
	        if (dropCount <= 0)
		        return;
             
	        var floor = context.Game.floorManager.GetFloor(floorId);
	        if (floor == null)
		        return;
	        
	        var floorView = context.View.GetSubView<GardenSubView>().GardenView.GetFloorView(floor.floorId);
	        while (true)
	        {
		        var count = floor.itemsManager.Count("CrateItemTemplate");
		        if (count >= dropCount)
			        break;
		        
		        var pos = $"PlacementStaff{1 + count}";
		        var staffPos = floorView.GetPlacementPoint(pos);			        
		        var lootChest = GenFloorCrateReward(context);
		        var item = floor.itemsManager.Create("CrateItemTemplate", null,
			        lootChest);
		        
		        var settings = staffPos.ToPlacementSettings();
		        floor.ModelEventItemDropped?.Invoke(
			        EventDataPool.instance.GetModelEventItemDroppedData(floor.floorId, settings, item.instanceId));
		        
		        context.Game.petEventManager.ModFloorCrateCharges(-1);
	        }
        }

        public LootChest GenFloorCrateReward(GardenLogicContext context)
        {
	        if (string.IsNullOrEmpty(context.Game.petEventManager.floorCrateRewards) || 
	            context.Game.petEventManager.floorCrateRewardsIndex >= context.Game.petEventManager.floorCrateRewards.Length - 1)
	        {
		        // refresh the pool of rewards if running out of them
		        context.Game.petEventManager.floorCrateRewardsIndex = -1;
		        context.Game.petEventManager.floorCrateRewards = GenFloorCrateRewardSequence(context);
	        }

	        var seq = context.Game.petEventManager.floorCrateRewards;
	        var symbol = seq[++context.Game.petEventManager.floorCrateRewardsIndex];
	        
	        LootChest resultLootChest = null;
	        if (symbol == 'S')
	        {
		        resultLootChest = new LootChest()
		        {
			        specType = SpecType.RESOURCE_PET_EVENT_CRATE_CHARGE,
			        dropCount = new IdleNum(CRATE_SMALL_AMOUNT),
			        dropType = CRATE_KEY_SMALL,
		        };
	        }
	        else if (symbol == 'M')
	        {
		        resultLootChest = new LootChest()
		        {
			        specType = SpecType.RESOURCE_PET_EVENT_CRATE_CHARGE,
			        dropCount = new IdleNum(CRATE_MID_AMOUNT),
			        dropType = CRATE_KEY_MID,
		        };
	        }
	        else if (symbol == 'G')
	        {
		        resultLootChest = new LootChest()
		        {
			        specType = SpecType.RESOURCE_PET_EVENT_CRATE_CHARGE,
			        dropCount = new IdleNum(CRATE_SPECIAL_AMOUNT),
			        dropType = CRATE_KEY_SPECIAL,
		        };
	        }
	        else
	        {
		        throw new UnityException("[PetEventController].GenFloorCrateReward Unsupported Symbol: " + symbol);
	        }
	        
	        return resultLootChest;
        }

        public virtual string GenFloorCrateRewardSequence(GardenLogicContext context)
        {
	        var seq = new List<char>{'S', 'M', 'G'};
	        // 50% chance to get additional S
	        if (context.Game.rng.Range(0f, 1f) < 0.5f)
	        {
		        seq.Add('S');
	        }
	        else
	        {
		        seq.Add('G');
	        }
	        
	        // random shuffle
	        seq = ArrayUtil.ShuffleList(seq, context.Game.rng);
	        return new string(seq.ToArray());
        }

        // only open small & mid crates here, as the ad callback is sync with model code again
        public virtual void OnFloorCrateClicked(GardenLogicContext context, long itemInstanceId)
        {
	        Item tgtItem = null;
	        Floor curFloor = null;
	        foreach (var floorPair in context.Game.floorManager.floors)
	        {
		        tgtItem = floorPair.Value.itemsManager.Get(itemInstanceId);
		        if (tgtItem != null)
		        {
			        curFloor = floorPair.Value;
			        break;
		        }
	        }
            
	        if (tgtItem == null)
	        {
               return;
	        }

	        if (tgtItem.chest.specType != SpecType.RESOURCE_PET_EVENT_CRATE_CHARGE)
	        {
               return;
	        }
	        
	        var itemView = context.View.GetSubView<ItemsSubView>().GetItemView(tgtItem.instanceId);
	        var worldPosition = itemView.GetPositionInWorldSpace();

	        if (tgtItem.chest.dropType == CRATE_KEY_SMALL ||
	            tgtItem.chest.dropType == CRATE_KEY_MID)
	        {			       
		        GrantCrateLoot(context.Game, context.View, tgtItem,
			        worldPosition);
	        }
	        else
	        {			       
		        ShowRareFindDialog(context.Game, context.View, tgtItem.chest.dropCount, () =>
		        {
			        GrantCrateLoot(context.Game, context.View, tgtItem, worldPosition);
			        CloseRareFindDialog(context.Game, context.View);
		        }, CRATE_GEMS_MULTIPLIER_COST, CRATE_GEMS_MULTIPLIER, () =>
		        {
			        var cost = LootChest.ChestGems(CRATE_GEMS_MULTIPLIER_COST);
			        // sufficient gems to claim the new reward
			        if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(context.Game, context.View, cost))
			        {
				        context.Game.ConsumeCost(cost, AnalyticsSource.CachedDailyGift);
				        var newReward = new LootChest(tgtItem.chest);
				        newReward.dropCount *= CRATE_GEMS_MULTIPLIER;
				        GrantCrateLoot(context.Game, context.View, tgtItem, worldPosition, newReward);
				        CloseRareFindDialog(context.Game, context.View);
			        }
		        }, isAdBtnAvaliable: true, CRATE_ADS_MULTIPLIER, () =>
		        {
			        context.Ai.WatchAd(AdTypes.PetFloorCrate, (state) =>
			        {
				        var rewardLootChest = tgtItem.chest;
				        if (state == AdViewState.Finished) 
				        {
					        rewardLootChest = new LootChest(tgtItem.chest);
					        rewardLootChest.dropCount *= CRATE_ADS_MULTIPLIER;
				        }
					        
				        GrantCrateLoot(context.Game, context.View, tgtItem, worldPosition, rewardLootChest);
				        CloseRareFindDialog(context.Game, context.View);

			        });
		        });
	        }
	        
	        // remove balloon
	        curFloor.itemsManager.RemoveItem(tgtItem.instanceId);
        }

        private void ShowRareFindDialog(GardenGame game, GardenGameView view, IdleNum lootAmount, System.Action skipBtnCallback, int gemsPrice, int gemsMultiplier, System.Action gemsBtnCallback, bool isAdBtnAvaliable, int adsMultiplier, System.Action adsBtnCallback)
        {
	        var overlaySubView = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
			var dialog = overlaySubView.GetOpenedOverlay<PetBalloonRareFindDialog>();
			if (dialog == null)
			{
	            SkyAssetPrefab petBalloonRareFindDialogPrefab = new SkyAssetPrefab(AssetLoadType.Resources, "event/pet/crates/prefabs", "PetBalloonRareFindDialog");
	            if (petBalloonRareFindDialogPrefab != null)
	            {
	                dialog = overlaySubView.Create<PetBalloonRareFindDialog>(petBalloonRareFindDialogPrefab);
	            }
			}
			
			if (dialog != null)
			{
				overlaySubView.Open(dialog);
				dialog.Initialize(game, view, lootAmount, skipBtnCallback, gemsPrice, gemsMultiplier, gemsBtnCallback, isAdBtnAvaliable, adsMultiplier, adsBtnCallback);
			}
        }

        private void CloseRareFindDialog(GardenGame game, GardenGameView view)
        {
	        var overlaySubView = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
	        var dialog = overlaySubView.GetOpenedOverlay<PetBalloonRareFindDialog>();
	        if (dialog != null)
	        {
		        dialog.RequestClose();
	        }
        }

        public PetBalloonsSubView GetBalloonsSubView(BaseGame game, BaseGameView view)
        {
	        var balloonsSubView = view.GetSubView<PetBalloonsSubView>();
	        if (balloonsSubView == null)
	        {
		        SkyAssetPrefab prefab = new SkyAssetPrefab(AssetLoadType.Resources, "event/pet/crates/prefabs", "PetBalloonsSubView");
		        balloonsSubView = view.AddOrGetSubView<PetBalloonsSubView>(prefab);
		        balloonsSubView.Initialize(game, view);    
	        }

	        return balloonsSubView;
        }
        
        /// <summary>
        /// presentation code for show balloon and fly-up loot, then grants the crate reward
        /// </summary>
        /// <param name="game"></param>
        /// <param name="view"></param>
        /// <param name="item"></param>
        public void GrantCrateLoot(GardenGame game, GardenGameView view, Item item, Vector3 worldPosition, LootChest rewardOverride = null)
        {
	        var reward = rewardOverride != null ? rewardOverride : item.chest;

	        var balloonSize = item.chest.dropType == CRATE_KEY_MID
		        ? PetBalloonView.Sizes.FullYard
		        : item.chest.dropType == CRATE_KEY_SPECIAL
			        ? PetBalloonView.Sizes.Floor
			        : PetBalloonView.Sizes.OneThird;
	        GetBalloonsSubView(game, view)
		        .SpawnBalloon(worldPosition, balloonSize);
				
	        var lootSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
	        if (lootSubView != null)
	        {
		        var labelSenderScreenPosition =
			        UIUtil.GetCanvas(lootSubView.flyUpSender).worldCamera.WorldToScreenPoint(worldPosition);
		        lootSubView.FlyUpLootLabel(game, view, reward,
			        labelSenderScreenPosition);
				        
		        var iconSenderScreenPosition =
			        view.GetSubView<CameraSubView>().targetCamera.WorldToScreenPoint(worldPosition);
		        lootSubView.FlyUpLoot(game, view, reward,
			        iconSenderScreenPosition);
	        }

	        game.GrantLoot(reward, AnalyticsSource.CachedDailyGift);
	        
	        SkyAnalyticsSubManager.LogCustomEvent("PetCrateResults", new KeyValuePair<string, object>("CrateSize",  item.chest.dropType),
		        new KeyValuePair<string, object>(SpecType.RESOURCE_PET_EVENT_CRATE_CHARGE.ToString(), reward.dropCount.ToString()));
        }

        public void OnViewEventPetIncubatorOpened(GardenLogicContext context)
        {
	        
        }
        
        /// <summary>
        /// Applicable to pet event
        /// </summary>
        /// <returns></returns>
        public virtual int GetPetMaxLvl()
        {
            return REWARDS_PER_TIER.Sum(l => l.Count);
        }
        
        public static int GetAdoptEvoTier()
        {
	        return PET_MAX_EVO_TIERS - 4;
        }

        public virtual int GetLvlbyEvoTier(int evoTier)
        {
	        return REWARDS_PER_TIER.Take(Mathf.Clamp(evoTier, 0, REWARDS_PER_TIER.Count)).Sum(l => l.Count);
        }

        public int GetEvoTierByLvl(int petLvl)
        {
	        var block = GetRewardBlockByLvl(petLvl);
	        // if on start of the new tier
	        if (block >= 0 && 
		        block < REWARDS_PER_TIER.Count && 
		        GetLvlbyEvoTier(block+1) == petLvl)
		        block++;
	        return block;
        }

        protected virtual int GetRewardBlockByLvl(int petLvl)
        {
	        for (int i = 0; i < PET_MAX_EVO_TIERS; i++)
	        {
		        if (GetLvlbyEvoTier(i) >= petLvl)
			        return Mathf.Max(0, i-1);
	        }
	        
	        return PET_MAX_EVO_TIERS-1;
        }

        public SpecType GetEvolutionSpecialReward(int evoTier)
        {
	        if (evoTier == 3)
	        {
		        return SpecType.PET_FOOD_BUNDLE;
	        }
	        else if (evoTier == 5)
	        {
		        return SpecType.PET_SNOW_KIT;
	        }
	        else if (evoTier == 6)
	        {
		        return SpecType.PET_SNOW_WHEEL;
	        }
	        else if (evoTier == 7)
	        {
		        return SpecType.PET_APPLE_PLUSH;
	        }
	        else if (evoTier == 8)
	        {
		        return SpecType.PET_STAR_DUCK;
	        }
	        else
	        {
		        return SpecType.INVALID;
	        }
        }

        public int GetTotalFoodNeededPerTier(int tier)
        {
	        var total = 0;
	        for (var i = 0; i <= tier; i++)
	        {
		        if (i >= EXP_PER_TIER.Count)
			        break;
		        total += EXP_PER_TIER[i];
	        }

	        return total;
        }

        public virtual LootChest GetRewardByLvl(GardenGame game, int curLvl)
        {
	        var block = GetRewardBlockByLvl(curLvl);
	        var startLvlOfBlock = GetLvlbyEvoTier(block);
	        // to handle the case getting the first reward in next block, when curLvl just reached the new evoTier
	        var idx = curLvl-startLvlOfBlock-1;
	        if (block < 0 || 
	            block >= REWARDS_PER_TIER.Count ||
	            idx < 0 || 
	            idx >= REWARDS_PER_TIER[block].Count)
		        return null;
	        
	        return REWARDS_PER_TIER[block][idx];
        }
        
        public virtual int GetPetXpNeededToLvl(int curLvl)
        {
	        var block = GetEvoTierByLvl(curLvl);
	        var startLvlOfBlock = GetLvlbyEvoTier(block);
	        var endLvlOfBlock = GetLvlbyEvoTier(block+1);
	        var lvlUpNeeded = endLvlOfBlock - startLvlOfBlock;
	        if (lvlUpNeeded <= 0 || 
	            block >= EXP_PER_TIER.Count || 
	            block < 0)
		        return 10;
	        
	        return Mathf.RoundToInt(EXP_PER_TIER[block] / lvlUpNeeded / 5) * 5;
        }

        //festival special guests
        
        // check remaining time of next charge placed in chargeCDStartAt
        public virtual long GetFestivalSpecialGuestNextShowAt(BaseGame game)
        {
	        if (GetSpecialGuestCharges(game) > 0)
		        return 0;
	        
	        var now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
	        var remainingTimeBeforeFinish = now - game.petEventManager.specialGuestManager.chargeCDStartAt;
	        // return all secs need to wait in 1 charge cd
	        var waitingTimeTillNextSummon = GetSpecialGuestChargeCD() - remainingTimeBeforeFinish;
	        return now + waitingTimeTillNextSummon;
        }

        public virtual int GetSpecialGuestMaxCharges()
        {
	        return 6;
        }
        
        public virtual int GetSpecialGuestChargeCD()
        {
#if UNITY_EDITOR
	        return 10;
#else
	        return Mathf.RoundToInt(3.5f*60*60);
#endif
        }

        public void RefreshSpecialGuestCharges(BaseGame game)
        {
	        var maxCharges = GetSpecialGuestMaxCharges();
	        var cd = GetSpecialGuestChargeCD();
	        var fsg = game.petEventManager.specialGuestManager;
	        if (fsg.charges >= maxCharges)
		        return;
	        var now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
	        var elapsedCDs = (now - fsg.chargeCDStartAt) / cd;
	        if (elapsedCDs > maxCharges)
	        {
		        elapsedCDs = maxCharges;
	        }

	        if (elapsedCDs < 0)
		        elapsedCDs = 0;
	        
	        fsg.charges = Mathf.Clamp(fsg.charges + (int)elapsedCDs, 0, maxCharges);
	        fsg.chargeCDStartAt += elapsedCDs * cd;
        }
        
        public int GetSpecialGuestCharges(BaseGame game)
        {
	        RefreshSpecialGuestCharges(game);
			return game.petEventManager.specialGuestManager.charges;
        }
        
        static float[] specialGuestChanceByRolls = new float[]
        {
	        0.05f, 0.07f, 0.1f, 0.14f, 0.19f, 0.26f, 0.36f, 0.5f, 0.7f, 1f
        };

        public float GetSpecialGuestChance(BaseGame game)
        {
	        if (GetSpecialGuestCharges(game) <= 0)
				return 0;

	        var countSinceLastSummon = game.petEventManager.specialGuestManager.countSinceLastSummon;
	        if (countSinceLastSummon <= 0)
		        return specialGuestChanceByRolls[0];
	        
	        if (countSinceLastSummon >= specialGuestChanceByRolls.Length)
		        return specialGuestChanceByRolls[specialGuestChanceByRolls.Length-1];
	        
	        return specialGuestChanceByRolls[countSinceLastSummon];
        }

        public abstract string GetSpecialGuestTemplateId();

        public abstract void OnSpecialGuestClicked(GardenLogicContext context, Unit unit);

        public abstract void OnSpecialGuestConfirmed(GardenLogicContext context, Unit unit, bool isAccept);

        public abstract UnitStatePetTrainer GenerateSpecialGuestState(GardenLogicContext context);

        public void OnSpecialGuestSummoned(GardenLogicContext context, long unitInstanceId)
        {
	        if (!context.game.IsPetsUnlocked())
		        return;
	        
            var unit = context.game.GetUnit(unitInstanceId);
            if (unit == null)
	            return;

            if (unit.templateId == GetSpecialGuestTemplateId())
            {
                if (context.Game.petEventManager.specialGuestManager.countSinceLastSummon >
				    specialGuestChanceByRolls.Length / 2)
                {
					context.Game.petEventManager.specialGuestManager.countSinceLastSummon = specialGuestChanceByRolls.Length / 2;
				}
            
                // else leave it standing still
            }
            else
            {
                // increase countSinceLastSummon, capped at int.MaxValue
                if (context.Game.petEventManager.specialGuestManager.countSinceLastSummon < int.MaxValue)
	                context.Game.petEventManager.specialGuestManager.countSinceLastSummon++;
            }
            
            RefreshSpecialGuestCharges(context.game);
            // don't count further if charge is zero, set 10 (model code) for logging last summon, for view, if charge==0, don't show chance    
            if (context.Game.petEventManager.specialGuestManager.charges <= 0)
            {
	            context.Game.petEventManager.specialGuestManager.countSinceLastSummon = Mathf.Clamp(context.Game.petEventManager.specialGuestManager.countSinceLastSummon, 0, specialGuestChanceByRolls.Length);
            }
        }

        public void OnSpecialGuestUsed(GardenLogicContext context, long unitInstanceId)
        {
	        if (!context.game.IsPetsUnlocked())
		        return;
	        
	        // only effect pet allowed by subclass
	        var unit = context.game.GetUnit(unitInstanceId);
	        if (unit == null)
		        return;
	        
	        if (unit.templateId != GetSpecialGuestTemplateId())
	        {
		        return;
	        }
	        
	        // success else just don't accept it
	        context.Game.petEventManager.specialGuestManager.countSinceLastSummon = 0;
	        // reset last cd as we are restocking
	        RefreshSpecialGuestCharges(context.game);
	        var fse = context.Game.petEventManager.specialGuestManager;
	        var maxCharges = GetSpecialGuestMaxCharges();
	        if (fse.charges == maxCharges)
	        {
		        fse.chargeCDStartAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
	        }

	        fse.charges = Mathf.Clamp(fse.charges-1, 0, maxCharges);
        }
        
        const string KEY_BEAR_LAST_REFRESH_AT = "BEAR_LAST_REFRESH_AT";
        const string KEY_BEAR_CHARGES = "BEAR_CHARGES";
        const string KEY_BEAR_NEXT_CLAIM_AT = "BEAR_NEXT_CLAIM_AT";
        public const int BEAR_DAILY_DROP_TIMES = 2;
        public const int BEAR_MIN_DROP = 50;
        public const int BEAR_MAX_DROP = 150;
        bool isBearReadyToClaimState = false;
        public virtual void RefreshBearStatus(GardenLogicContext context)
        {
	        var lastRefreshAt = context.Game.petEventManager.GetDataStoreValue(KEY_BEAR_LAST_REFRESH_AT, 0L);
	        var now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
	        if (now - lastRefreshAt >= 86400)
	        {
		        context.Game.petEventManager.SetDataStoreValue(KEY_BEAR_CHARGES, BEAR_DAILY_DROP_TIMES);
		        context.Game.petEventManager.SetDataStoreValue(KEY_BEAR_LAST_REFRESH_AT, ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds());
	        }

	        if (context.game.petEventManager.GetDataStoreValue(KEY_BEAR_CHARGES, 0) <= 0)
	        {
		        if (isBearReadyToClaimState)
		        {
			        isBearReadyToClaimState = false;
			        context.Game.ModelEventPetEventBearStateChanged?.Invoke(
				        EventDataPool.instance.GetModelEventPetEventBearStateChangedData(isBearReadyToClaimState));
		        }
		        return;
	        }
	        
	        var bearBundleId = SkyOfferGenerator.GetAllPetEventOffersGenerator()
		        .FirstOrDefault(gen => gen is SkyOfferPetBearSkinGenerator)
		        .GetOfferId();
	        var offerSet =
		        context.Game.storeManager.skyStoreData.GetOfferSetByOfferId(bearBundleId);
	        var completedProductsAmount = context.Game.petEventManager.GetPurchaseCount(bearBundleId);
	        if (completedProductsAmount <= 0)
	        {
		        if (isBearReadyToClaimState)
		        {
			        isBearReadyToClaimState = false;
			        context.Game.ModelEventPetEventBearStateChanged?.Invoke(
				        EventDataPool.instance.GetModelEventPetEventBearStateChangedData(isBearReadyToClaimState));
		        }
		        return;
	        }
	        var nextClaimAt = context.game.petEventManager.GetDataStoreValue(KEY_BEAR_NEXT_CLAIM_AT, 0L);
	        if (nextClaimAt > now)
	        {
		        if (isBearReadyToClaimState)
		        {
			        isBearReadyToClaimState = false;
			        context.Game.ModelEventPetEventBearStateChanged?.Invoke(
				        EventDataPool.instance.GetModelEventPetEventBearStateChangedData(isBearReadyToClaimState));
		        }
		        return;
	        }
	        
	        if (!isBearReadyToClaimState)
	        {
		        isBearReadyToClaimState = true;
		        context.Game.ModelEventPetEventBearStateChanged?.Invoke(
			        EventDataPool.instance.GetModelEventPetEventBearStateChangedData(isBearReadyToClaimState));
	        }
        }

        public virtual void ClickBear(GardenLogicContext context)
        {
	        var bearBundleId = SkyOfferGenerator.GetAllPetEventOffersGenerator()
		        .FirstOrDefault(gen => gen is SkyOfferPetBearSkinGenerator)
		        .GetOfferId();
	        var completedProductsAmount = context.Game.petEventManager.GetPurchaseCount(bearBundleId);
	        if (completedProductsAmount <= 0)
	        {
		        var offer = context.Game.storeManager.skyStoreData.GetOfferById(bearBundleId);
		        ViewStoreUtil.OpenPopupView(context.Game, context.View, offer);
		        return;
	        }
	        
	        if (!isBearReadyToClaimState)
		        return;
	        OnClickBearDropCurrency(context.Game, context.View);
	        var charges = context.game.petEventManager.GetDataStoreValue(KEY_BEAR_CHARGES, BEAR_DAILY_DROP_TIMES);
	        context.game.petEventManager.SetDataStoreValue(KEY_BEAR_CHARGES, Mathf.Max(0, charges-1));
	        var nextClaimAt = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds() + context.game.rng.Range(240, 900);
#if UNITY_EDITOR
	        nextClaimAt = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds(); 
#endif
	        
	        context.game.petEventManager.SetDataStoreValue(KEY_BEAR_NEXT_CLAIM_AT, nextClaimAt);
	        // avoid double claim
	        RefreshBearStatus(context);
        }

        public virtual void OnClickBearDropCurrency(GardenGame game, GardenGameView view)
        {
	        var foodAmount = game.rng.Range(BEAR_MIN_DROP, BEAR_MAX_DROP + 1);
	        var loot = LootChest.ChestPetFood(foodAmount);
	        game.GrantLoot(loot, AnalyticsSource.PetEvent);
	        game.ModelEventPetEventBearDropCurrency?.Invoke(
		        EventDataPool.instance.GetModelEventPetEventBearDropCurrencyData(foodAmount));
        }

        public bool IsBearUnlocked(GardenGame game)
        {
	        var bearBundleId = "Pet_BearSkin_Offer";
	        if (game.petEventManager != null && 
	            game.petEventManager.GetPurchaseCount(bearBundleId) <= 0) 
		        return false;
	        
	        return true;
        }
        
        public bool IsBearCurrencyReadyToClaim(GardenGame game)
        {
	        return IsBearUnlocked(game) && isBearReadyToClaimState;
        }

        public virtual SkyStore.SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext context)
        {
	        return null;
        }

        public virtual string GetCurrencyText()
        {
	        return "<sprite name=\"PetFood\">";
        }
        
        protected AssetData GetTextSpriteAsset()
        {
	        return new AssetData("event/pet/shared/prefabs", "TextSprite_Pet");
        }

        public virtual SkyAssetPrefab GetLastChanceWarningDialogPrefab()
        {
	        return new SkyAssetPrefab(AssetLoadType.Resources, "event/pet/shared/prefabs",
				"PetLastChanceConfirmDialog");
        }

        public void OnIncubatorViewOpen(BaseGame game)
        {
	        game.petEventManager.SetDataStoreValue("PetOverlayLastSeenAt", ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
        }

        public void OnIncubatorViewClose(BaseGame game)
        {
	        game.petEventManager.SetDataStoreValue("PetOverlayLastSeenAt", ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
        }

        public long GetLastEventOverlayOpenAt(BaseGame game)
        {
	        return game.petEventManager.GetDataStoreValue("PetOverlayLastSeenAt", 0L);
        }
    }
}
