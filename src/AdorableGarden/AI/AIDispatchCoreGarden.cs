/*
 * Routes every unit in the garden to a behaviour dispatcher and drives those dispatchers on each
 * tick. The core dispatcher receives units, builds its child dispatchers lazily on the first
 * update, and on each 10 FPS tick sorts waiting units by template type: investors, pets, festival
 * units, boosts, guests and staff go straight to a child, while legendary staff and avatars go
 * through a player pass. That pass matches them against pending guest requests, returns crop
 * carriers to serving, handles neighbour avatars and battle pass guests, and sends the rest to
 * harvest. AI action callbacks add and remove the requests that this matching reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.Util.Config;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchCoreGarden : AIDispatchGarden
    {
        /// <summary>
        /// Used as the wander dispatcher's id; GetAIDispatchForLittleBears counts this id in a
        /// unit's completed dispatch list to make repeat wandering less likely.
        /// </summary>
        public const string AIDISPATCH_WANDER_KEY = "AIDispatchWanderGarden";
        public const string AIDISPATCH_EXIT_INSTANT_KEY = "AIDispatchExitInstant";
        public const string AIDispatch_NEIGHBOR_WAIT_KEY = "AIDispatchNeighborWait";

        public AIDispatchInvestor             aiDispatchInvestor;
        public AIDispatchFestival             aiDispatchFestival;
        public AIDispatchBoost                aiDispatchBoost;
        public List<AIDispatchUseConnector>   aiDispatchUseConnectors;
        public AIDispatchServeCrop            aiDispatchServeMamaBear;

        public AIDispatchMamaBear             aiDispatchMamaBear;
        public List<AIDispatchEatAtTable>     aiDispatchEatAtTables;
        public List<AIDispatchHarvestCrop>    aiDispatchHarvestCrops;
        public List<AIDispatchServeCrop>      aiDispatchServeCrops;
        public List<AIDispatchServeTipPile>   aiDispatchServeTipPiles;
        public AIDispatchWander               aiDispatchWander;
        public AIDispatchHarvestHoney         aiDispatchHarvestHoney;
        public AIDispatchTransferToYard       aiDispatchTransferToYard;
        public List<AIDispatchHibernate>      aiDispatchHibernates;
        public AIDispatchExitInstant          aiDispatchExitInstant;
        public AIDispatchNeighborWait         aiDispatchNeighborWait;
        public AIDispatchBattlePassGuest      aiDispatchBattlePassGuest;
        public AIDispatchStoryUnit            aiDispatchStoryUnit;
        public AIDispatchDecorShopGuest       aiDispatchDecorShopGuest;
        public AIDispatchPets                 aiDispatchPets;

        /// <summary>
        /// Every child dispatcher in the order Init adds them; OnUpdate10FPS ticks them in this
        /// order, and GetDispatchById returns the first one whose id matches.
        /// </summary>
        private List<AIDispatch> allAIDispatch;
        public  bool             isInit { get; private set; }
        public  AICropSelector   cropSelector;
        /// <summary>
        /// Pending guest requests (take-order and per-unit crop orders), added by
        /// OnAIActionStarted, removed by OnAIActionCompleted, and assigned to staff in
        /// OnUpdate10FPSPlayers.
        /// </summary>
        private List<AIRequest>  aiRequests = new List<AIRequest>();

        // -------------------- Init ---------------------

        public AIDispatchCoreGarden() : base(nameof(AIDispatchCoreGarden), null)
        {
            this.allAIDispatch = new List<AIDispatch>();
        }

        /// <summary>
        /// Builds all child dispatchers from the garden template and the garden view's placement
        /// points, so it needs a context whose view already has the garden sub view; the update
        /// methods call it once, before their first tick.
        /// </summary>
        private void Init(LogicContext context)
        {
            GardenLogicContext gardenLogicContext = context as GardenLogicContext;
            this.cropSelector = new AICropSelector();
            this.aiDispatchUseConnectors = new List<AIDispatchUseConnector>();
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenLogicContext.Game.gardenTemplateId);
            this.aiDispatchWander = new AIDispatchWander(AIDISPATCH_WANDER_KEY, this);
            this.allAIDispatch.Add(this.aiDispatchWander);
            this.aiDispatchHarvestHoney = new AIDispatchHarvestHoney(this);
            this.allAIDispatch.Add(this.aiDispatchHarvestHoney);
            this.aiDispatchTransferToYard = new AIDispatchTransferToYard(this);
            this.allAIDispatch.Add(this.aiDispatchTransferToYard);
            this.aiDispatchHibernates = new List<AIDispatchHibernate>();

            // Ten hibernate dispatchers, one per hibernate placement id from LoungeFloorDef.
            for (int i = 0; i < 10; i++)
                this.aiDispatchHibernates.Add(new AIDispatchHibernate(LoungeFloorDef.GetHibernatePlacementId(i), this));

            this.allAIDispatch.AddRange(this.aiDispatchHibernates);
            this.aiDispatchExitInstant = new AIDispatchExitInstant(AIDISPATCH_EXIT_INSTANT_KEY);
            this.allAIDispatch.Add(this.aiDispatchExitInstant);
            this.aiDispatchNeighborWait = new AIDispatchNeighborWait(AIDispatch_NEIGHBOR_WAIT_KEY, this.aiDispatchExitInstant, this);
            this.allAIDispatch.Add(this.aiDispatchNeighborWait);
            this.aiDispatchBattlePassGuest = new AIDispatchBattlePassGuest(this);
            this.allAIDispatch.Add(this.aiDispatchBattlePassGuest);
            this.aiDispatchPets = new AIDispatchPets(this);
            this.allAIDispatch.Add(this.aiDispatchPets);
            this.aiDispatchStoryUnit = new AIDispatchStoryUnit(this);
            this.allAIDispatch.Add(this.aiDispatchStoryUnit);
            this.aiDispatchDecorShopGuest = new AIDispatchDecorShopGuest(this);
            this.allAIDispatch.Add(this.aiDispatchDecorShopGuest);

            // Connector dispatchers treat floor index 0 as the lounge. Ladders join each pair of
            // neighbouring floors in both directions, and every floor above 0 gets a fly link to
            // and from the lounge. With three floors: ladder pairs 0-1 and 1-2 give four
            // connectors, fly links for floors 1 and 2 give four more, eight in all.
            for (int i = 0; i < gardenTemplate.GetNumFloors(); ++i)
            {
                GardenView gardenView = gardenLogicContext.view.GetSubView<GardenSubView>().GardenView;
                FloorDef floorDef = gardenTemplate.GetFloorByIndex(i);

                // The top floor has no floor above it, so it gets no ladder.
                if (i < gardenTemplate.GetNumFloors() - 1)
                {
                    PlacementPt ladderTop = gardenView.GetPlacementPoint(floorDef.defId, "PlacementLadderTop");
                    PlacementPt ladderBot = gardenView.GetPlacementPoint(floorDef.defId, "PlacementLadderBot");
                    // Two connectors per ladder, one going up from bottom to top (floor i to i+1)
                    // and one going down; their ids include the starting placement id so the pair
                    // stays distinct.
                    this.aiDispatchUseConnectors.Add(new AIDispatchUseConnector(string.Concat("UseConnector-", floorDef.defId, "-", ladderBot.placementId), ladderBot, ladderTop, i, i + 1, this));
                    this.aiDispatchUseConnectors.Add(new AIDispatchUseConnector(string.Concat("UseConnector-", floorDef.defId, "-", ladderTop.placementId), ladderTop, ladderBot, i + 1, i, this));
                }

                // Floor 0 is skipped because it is the lounge itself and needs no fly link to
                // itself.
                if (i > 0)
                {
                    PlacementPt floorFly = gardenView.GetPlacementPoint(floorDef.defId, "PlacementFly");
                    PlacementPt loungeFly = gardenView.GetPlacementPoint("LoungeFloorDef", "PlacementFly");
                    this.aiDispatchUseConnectors.Add(new AIDispatchUseConnector("UseConnector-FromLoungeFloorDef-To" + floorDef.defId, loungeFly, floorFly, 0, i, this));
                    this.aiDispatchUseConnectors.Add(new AIDispatchUseConnector("UseConnector-From" + floorDef.defId + "-ToLoungeFloorDef", floorFly, loungeFly, i, 0, this));
                }
            }

            this.allAIDispatch.AddRange(this.aiDispatchUseConnectors);
            this.aiDispatchEatAtTables = new List<AIDispatchEatAtTable>();
            this.aiDispatchServeCrops = new List<AIDispatchServeCrop>();
            GardenView gardenView2 = context.view.GetSubView<GardenSubView>().GardenView;
            this.aiDispatchInvestor = new AIDispatchInvestor(this);
            this.allAIDispatch.Add(this.aiDispatchInvestor);
            this.aiDispatchFestival = new AIDispatchFestival(this);
            this.allAIDispatch.Add(this.aiDispatchFestival);
            this.aiDispatchBoost = new AIDispatchBoost(this);
            this.allAIDispatch.Add(this.aiDispatchBoost);
            // The MamaBear table placement is cast to PlacementTable, and only its first table id
            // is used, shared by the MamaBear eating dispatcher and the MamaBear serving
            // dispatcher.
            TableIds[] allTableIds = (gardenView2.GetPlacementPoint("LoungeFloorDef", LoungeFloorDef.GetMamaBearTablePlacementId()) as PlacementTable).GetAllTableIds();
            this.aiDispatchMamaBear = new AIDispatchMamaBear(allTableIds[0]);
            this.allAIDispatch.Add(this.aiDispatchMamaBear);
            this.aiDispatchServeMamaBear = new AIDispatchServeCrop("ServerCrop-MamaBear", allTableIds[0], this);
            this.allAIDispatch.Add(this.aiDispatchServeMamaBear);
            this.allAIDispatch.AddRange(this.aiDispatchEatAtTables);
            this.allAIDispatch.AddRange(this.aiDispatchServeCrops);
            this.aiDispatchHarvestCrops = new List<AIDispatchHarvestCrop>();

            // One harvest dispatcher per crop floor, in cropFloorDefs order;
            // GetAIDispatchHarvestCropByFloorId relies on this order.
            foreach (CropFloorDef cropFloorDef in gardenTemplate.cropFloorDefs)
                this.aiDispatchHarvestCrops.Add(new AIDispatchHarvestCrop(cropFloorDef.defId, this));

            this.allAIDispatch.AddRange(this.aiDispatchHarvestCrops);
            this.aiDispatchServeTipPiles = new List<AIDispatchServeTipPile>();

            foreach (CropFloorDef cropFloorDef in gardenTemplate.cropFloorDefs)
                this.aiDispatchServeTipPiles.Add(new AIDispatchServeTipPile(cropFloorDef.defId, this));

            this.allAIDispatch.AddRange(this.aiDispatchServeTipPiles);
        }

        // -------------------- AIDispatch overrides ---------------------

        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            // IsCanAccept here always returns true, so this guard does not reject units of the
            // core dispatcher.
            if (!this.IsCanAccept(context, unit))
                throw new UnityException("[AIDispatchGuest].AcceptUnit cannot accept unit: " + unit.templateId);
            // A unit arriving here drops its queued actions before it is sorted on the next 10 FPS
            // tick.
            unit.ai.ClearAIActions();

            // If the request the unit was working on has already been removed from aiRequests, the
            // stale id is cleared so no later lookup points at a request that no longer exists.
            if (unit.ai.aiRequestId > 0L && this.GetAIRequestById(unit.ai.aiRequestId) == null)
            {
                unit.ai.aiRequestId = 0L;
            }

            // The unit is only recorded here; OnUpdate10FPS routes it to a child dispatcher on the
            // next tick.
            this.unitIds.Add(unit.instanceId);
        }

        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            return true;
        }

        public override bool IsMaxCapacity(LogicContext context)
        {
            return false;
        }

        /// <summary>
        /// Per frame, only the connector dispatchers and pets are updated; every child, including
        /// these, also gets the 10 FPS tick.
        /// </summary>
        public override void OnUpdate(LogicContext context, float deltaTime)
        {
            if (!this.isInit)
            {
                // Init runs on whichever update comes first; isInit is set afterwards so Init runs
                // only once.
                this.Init(context);
                this.isInit = true;
            }

            foreach (AIDispatch aidispatch in this.aiDispatchUseConnectors)
                aidispatch.OnUpdate(context, deltaTime);
            this.aiDispatchPets.OnUpdate(context, deltaTime);
        }

        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            if (!this.isInit)
            {
                this.Init(context);
                this.isInit = true;
            }

            // Children tick before units are sorted, so units handed over below are first
            // processed by their new dispatcher on the next tick.
            foreach (AIDispatch aidispatch in this.allAIDispatch)
                aidispatch.OnUpdate10FPS(context, deltaTime10FPS);
            int i = 0;
            List<long> list = new List<long>();

            // i moves forward only when a unit stays in unitIds; after RemoveAt, the next unit
            // slides into slot i and is checked without incrementing.
            while (i < this.unitIds.Count)
            {
                Unit unit = context.game.GetUnit(this.unitIds[i]);

                // Units that no longer exist in the game are dropped.
                if (unit == null)
                {
                    this.unitIds.RemoveAt(i);
                }
                else if (!string.IsNullOrEmpty(unit.ai.defaultAIDispatcher))
                {
                    // A preset default dispatcher wins over type-based routing. It is cleared
                    // before the handoff so it applies once; the id must match a dispatcherId in
                    // allAIDispatch, or the lookup returns null and the call on it fails.
                    AIDispatch defaultDispatch = this.GetDispatchById(unit.ai.defaultAIDispatcher);
                    unit.ai.defaultAIDispatcher = null;
                    defaultDispatch.AcceptUnit(context, unit);
                    this.unitIds.RemoveAt(i);
                }
                else
                {
                    UnitTemplate unitTemplate = UnitTemplate.GetUnitById(unit.templateId);

                    if (unitTemplate is InvestorUnitTemplate)
                    {
                        this.aiDispatchInvestor.AcceptUnit(context, unit);
                        this.unitIds.RemoveAt(i);
                    }
                    else if (unitTemplate is PetUnitTemplate)
                    {
                        this.aiDispatchPets.AcceptUnit(context, unit);
                        this.unitIds.RemoveAt(i);
                    }
                    else if (unitTemplate is FestUnitTemplate || unitTemplate is PetTrainerUnitTemplate)
                    {
                        this.aiDispatchFestival.AcceptUnit(context, unit);
                        this.unitIds.RemoveAt(i);
                    }
                    else if (unitTemplate is BoostUnitTemplate)
                    {
                        this.aiDispatchBoost.AcceptUnit(context, unit);
                        this.unitIds.RemoveAt(i);
                    }
                    else if (unitTemplate is DailyDecorShopGuestUnitTemplate)
                    {
                        // Daily decor shop guests are checked before the generic GuestUnitTemplate
                        // branch, so they leave at once instead of getting guest behaviour.
                        this.aiDispatchExitInstant.AcceptUnit(context, unit);
                        this.unitIds.RemoveAt(i);
                    }
                    else if (unitTemplate is GuestUnitTemplate)
                    {
                        this.GetAIDispatchForLittleBears(context as GardenLogicContext, unit).AcceptUnit(context, unit);
                        this.unitIds.RemoveAt(i);
                    }
                    else if (unitTemplate is LegendaryStaffUnitTemplate)
                    {
                        // Legendary staff are checked before StaffUnitTemplate and stay in
                        // unitIds; they are collected for the player pass instead of the gardener
                        // routing.
                        list.Add(this.unitIds[i]);
                        i++;
                    }
                    else if (unitTemplate is StaffUnitTemplate)
                    {
                        this.GetGardenerDispatch(context as GardenLogicContext, this.unitIds[i]).AcceptUnit(context, unit);
                        this.unitIds.RemoveAt(i);
                    }
                    else
                    {
                        // Only avatars may fall through to here; any other template type stops the
                        // tick with an exception. Avatars stay in unitIds and join the player
                        // pass.
                        if (!(unitTemplate is AvatarUnitTemplate))
                            throw new UnityException("[AIDispatchCoreGarden].OnUpdate10FPS unsupported unitType: " + unitTemplate.templateId);
                        list.Add(this.unitIds[i]);
                        i++;
                    }
                }
            }

            // The collected legendary staff and avatar ids go to the player pass, which hands some
            // to children and leaves the others in unitIds for the next tick.
            this.OnUpdate10FPSPlayers(context as GardenLogicContext, list);
        }

        /// <summary>
        /// If a hibernate dispatcher is already pathing this unit, that one is reused. Otherwise
        /// one is picked at random among those that can accept. At least one must accept, because
        /// indexing an empty candidate list throws.
        /// </summary>
        private AIDispatch GetAIDispatchForLittleBears_Hibernate(GardenLogicContext context, Unit unit)
        {
            List<int> list = new List<int>();

            for (int i = 0; i < this.aiDispatchHibernates.Count; i++)
            {
                if (this.aiDispatchHibernates[i].pathingUnit == unit.instanceId)
                    return this.aiDispatchHibernates[i];

                if (this.aiDispatchHibernates[i].IsCanAccept(context, unit))
                    list.Add(i);
            }

            int index = list[context.Game.rng.Range(0, list.Count)];
            return this.aiDispatchHibernates[index];
        }

        /// <summary>
        /// Picks where an ordinary guest bear goes next: honey carriers transfer to the yard, tired
        /// bears hibernate, and the rest choose at random between harvesting honey and wandering.
        /// </summary>
        private AIDispatch GetAIDispatchForLittleBears(GardenLogicContext context, Unit unit)
        {
            if (unit.unitState is UnitStateCarryHoney)
                return this.aiDispatchTransferToYard;

            // Once the awake timer runs out, the bear hibernates unless the stay-awake heart perk
            // value is non-negative and the shared ad boost perk still has seconds left; either
            // condition failing sends it to hibernate.
            if (unit.ai.awakeSecLeft <= 0f)
            {
                if (context.Game.GetHeartLvlPerkValue(SpecType.LittleBearStayAwake) < IdleNum.zero || context.Game.metaPerksManager.GetOrAddPerk("WatchAdBoostSharedPerkTemplate").GetVar("secLeft", 0f) <= 0f)
                    return this.GetAIDispatchForLittleBears_Hibernate(context, unit);
            }

            List<float> weights = new List<float>();
            List<AIDispatch> dispatches = new List<AIDispatch>();

            if (!this.aiDispatchHarvestHoney.IsMaxCapacity(context))
            {
                weights.Add(0.33f);
                dispatches.Add(this.aiDispatchHarvestHoney);
            }

            // Wandering gets less likely the more often this bear has completed a wander: weight
            // 0.33 for none, 0.15 after one, 0.01 after two or more.
            int wanderCount = unit.ai.completedDispatch.Count((string id) => id == AIDISPATCH_WANDER_KEY);

            if (wanderCount <= 0)
            {
                weights.Add(0.33f);
                dispatches.Add(this.aiDispatchWander);
            }
            else if (wanderCount <= 1)
            {
                weights.Add(0.15f);
                dispatches.Add(this.aiDispatchWander);
            }
            else
            {
                weights.Add(0.01f);
                dispatches.Add(this.aiDispatchWander);
            }

            // Weighted pick: a roll in [0, total) is reduced by each weight in turn, and the first
            // entry that brings it to zero or below wins. With honey open and no wanders yet, the
            // weights are 0.33 and 0.33, the total is 0.66, and a roll of 0.4 gives 0.07 after
            // honey and -0.26 after wander, so the bear wanders.
            float totalWeight = weights.Sum();
            float roll = context.Game.rng.Range(0f, totalWeight);

            for (int i = 0; i < weights.Count; i++)
            {
                roll -= weights[i];
                if (roll <= 0f)
                    return dispatches[i];
            }

            // Wander is always added, so the list is never empty; this line is only reached if
            // float rounding leaves the roll above zero after the last weight.
            return null;
        }

        /// <summary>
        /// Ordinary gardeners carrying a crop go to serving: a tip pile for that crop when tip pile
        /// selling is enabled and one matches, otherwise MamaBear's table. Gardeners with empty
        /// hands harvest on the floor they stand on.
        /// </summary>
        private AIDispatch GetGardenerDispatch(GardenLogicContext context, long unitId)
        {
            Unit unit = context.Game.GetUnit(unitId);

            if (unit.unitState is UnitStateCarryCrop)
            {
                if (ConfigUtilExt.IsGardenerSellTipPile())
                {
                    string cropTemplateId = (unit.unitState as UnitStateCarryCrop).cropTemplateId;
                    AIDispatchServeTipPile aidispatchServeTipPileByFloorId = this.GetAIDispatchServeTipPileByFloorId(cropTemplateId);
                    if (aidispatchServeTipPileByFloorId != null)
                        return aidispatchServeTipPileByFloorId;
                }

                return this.aiDispatchServeMamaBear;
            }

            string floorIdByUnitId = context.Game.GetFloorIdByUnitId(unitId);
            return this.GetAIDispatchHarvestCropByFloorId(context, floorIdByUnitId);
        }

        /// <summary>
        /// Matches on the dispatcher's cropTemplateId by exact string equality and returns null
        /// when none matches; the caller then falls back to MamaBear serving.
        /// </summary>
        private AIDispatchServeTipPile GetAIDispatchServeTipPileByFloorId(string floorId)
        {
            foreach (AIDispatchServeTipPile aidispatchServeTipPile in this.aiDispatchServeTipPiles)
            {
                if (aidispatchServeTipPile.cropTemplateId == floorId)
                    return aidispatchServeTipPile;
            }

            return null;
        }

        /// <summary>
        /// Player pass over legendary staff and avatars. Steps run in a fixed order, and each step
        /// removes the units it places from both unitIds and the working list so later steps skip
        /// them: assigned requests, crop carriers, unassigned crop orders, neighbour avatars,
        /// battle pass guests, then random crop orders.
        /// </summary>
        private void OnUpdate10FPSPlayers(LogicContext context, List<long> allStaffInstanceIds)
        {
            GardenLogicContext gardenLogicContext = context as GardenLogicContext;

            if (allStaffInstanceIds.Count > 0)
            {
                // First, a staff unit already assigned to a request goes to the serve dispatcher
                // for the seat of the guest who made that request.
                for (int i = 0; i < this.aiRequests.Count; i++)
                {
                    if (allStaffInstanceIds.Count <= 0)
                        break;

                    AIRequest airequest = this.aiRequests[i];

                    if (airequest.staffInstanceId > 0L && allStaffInstanceIds.Contains(airequest.staffInstanceId))
                    {
                        AIDispatchEatAtTable eatAtTableDispatchByGuestInstanceId = this.GetEatAtTableDispatchByGuestInstanceId(airequest.guestInstanceId);
                        AIDispatchServeCrop serveCropDispatchBySeatPlacementId = this.GetServeCropDispatchBySeatPlacementId(eatAtTableDispatchByGuestInstanceId.seatPlacementId);
                        Unit unit = context.game.GetUnit(airequest.staffInstanceId);
                        serveCropDispatchBySeatPlacementId.AcceptUnit(context, unit);
                        this.unitIds.Remove(airequest.staffInstanceId);
                        allStaffInstanceIds.Remove(airequest.staffInstanceId);
                    }
                }
                // Next, any remaining unit still carrying a crop serves MamaBear; j advances only
                // when nothing is removed.
                for (int j = 0; j < allStaffInstanceIds.Count; )
                {
                    Unit staff = context.game.GetUnit(allStaffInstanceIds[j]);

                    if (staff.unitState is UnitStateCarryCrop)
                    {
                        this.aiDispatchServeMamaBear.AcceptUnit(context, staff);
                        this.unitIds.Remove(allStaffInstanceIds[j]);
                        allStaffInstanceIds.RemoveAt(j);
                    }
                    else
                    {
                        j++;
                    }
                }
                // Unassigned crop-order requests are then given to the first remaining unit in the
                // list, if a harvest dispatcher for that crop has room. If none has room, the
                // request stays open for a later tick. Any request type other than a crop order
                // throws here.
                for (int k = 0; k < this.aiRequests.Count; k++)
                {
                    if (allStaffInstanceIds.Count <= 0)
                        break;

                    AIRequest airequest = this.aiRequests[k];

                    if (this.aiRequests[k].staffInstanceId <= 0L)
                    {
                        AIDispatch aidispatch = null;
                        AIRequestCropOrder taken = airequest as AIRequestCropOrder;

                        if (taken != null)
                        {
                            AIRequestCropOrder airequestCropOrder = this.aiRequests[k] as AIRequestCropOrder;
                            AIDispatchHarvestCrop firstAvailableAIDispatchHarvestCrop = this.GetFirstAvailableAIDispatchHarvestCrop(context, airequestCropOrder.cropTemplateId);

                            if (firstAvailableAIDispatchHarvestCrop == null)
                                continue;

                            aidispatch = firstAvailableAIDispatchHarvestCrop;
                        }
                        else
                        {
                            throw new UnityException("[AIDispatchCore].OnUpdate10FPSStaff Unsupported AIRequest");
                        }

                        if (aidispatch != null)
                        {
                            long staffInstanceId = allStaffInstanceIds[0];
                            this.aiRequests[k].staffInstanceId = staffInstanceId;
                            Unit staff = context.game.GetUnit(staffInstanceId);
                            // The unit keeps the request id so AcceptUnit can later tell whether
                            // the request still exists.
                            staff.ai.aiRequestId = this.aiRequests[k].requestInstanceId;
                            aidispatch.AcceptUnit(context, staff);
                            this.unitIds.Remove(staffInstanceId);
                            allStaffInstanceIds.RemoveAt(0);
                        }
                    }
                }
            }

            AvatarManager avatarManager = context.game.avatarManager;
            int neighborState = 0;

            // neighborState is 0 with no neighbour, 1 when invNeighbor is set (checked first, so
            // it wins when both are set), and 2 when only a neighbour is waiting.
            if (avatarManager.invNeighbor == null && avatarManager.waitingNeighbor == null)
            {
                neighborState = 0;
            }
            else if (avatarManager.invNeighbor != null)
            {
                neighborState = 1;
            }
            else if (avatarManager.waitingNeighbor != null)
            {
                neighborState = 2;
            }

            // With state 1, neighbour avatars are left in the list; otherwise they leave (state 0)
            // or wait (state 2).
            if (neighborState != 1)
            {
                foreach (long staffInstanceId in allStaffInstanceIds)
                {
                    Unit staff = context.game.GetUnit(staffInstanceId);

                    if (staff != null)
                    {
                        UnitTemplate staffTemplate = UnitTemplate.GetUnitById(staff.templateId);

                        // The double negation is true when the template id equals either of the
                        // two neighbour avatar template ids.
                        if (!(staff.templateId != "AvatarNeighborYouUnitTemplate") || !(staff.templateId != "AvatarNeighborPartnerUnitTemplate"))
                        {
                            if (neighborState == 0)
                            {
                                this.aiDispatchExitInstant.AcceptUnit(context, staff);
                                this.unitIds.Remove(staffInstanceId);
                                SkyDebug.LogWarning("[AIDispatchCoreGarden].OnUpdate10FPSPlayers Sending to Exit: " + staff.templateId);
                            }
                            else if (neighborState == 2)
                            {
                                this.aiDispatchNeighborWait.AcceptUnit(context, staff);
                                this.unitIds.Remove(staffInstanceId);
                                SkyDebug.LogWarning("[AIDispatchCoreGarden].OnUpdate10FPSPlayers Sending to Wait: " + staff.templateId);
                            }
                        }
                    }
                }

                // The units handed off above are taken out of the list after the loop, because
                // removing them inside the foreach would change the list while it is being
                // enumerated.
                allStaffInstanceIds.RemoveAll((long id) => !this.unitIds.Contains(id));
            }

            int m = 0;

            // Legendary staff leave at once unless a battle pass is active and its elite guest is
            // this template. While invBPGuestUntil has run out, they go to the battle pass guest
            // dispatcher. Otherwise they stay in the list and harvest below.
            while (m < allStaffInstanceIds.Count)
            {
                long staffInstanceId = allStaffInstanceIds[m];
                Unit staff = context.game.GetUnit(staffInstanceId);

                if (staff != null)
                {
                    UnitTemplate staffTemplate = UnitTemplate.GetUnitById(staff.templateId);

                    if (staffTemplate is LegendaryStaffUnitTemplate)
                    {
                        BattlePassDef battlePass = BattlePassDef.GetById(gardenLogicContext.Game.battlePassManager.battlePassId);

                        if (battlePass == null || !battlePass.IsActive() || !(battlePass.GetBattlePassEliteGuest() == staff.templateId))
                        {
                            this.aiDispatchExitInstant.AcceptUnit(context, staff);
                            this.unitIds.Remove(staffInstanceId);
                            allStaffInstanceIds.RemoveAt(m);
                            continue;
                        }
                        
                        if (gardenLogicContext.Game.avatarManager.invBPGuestUntil.GetSecLeft() <= 0f)
                        {
                            this.aiDispatchBattlePassGuest.AcceptUnit(context, staff);
                            this.unitIds.Remove(staffInstanceId);
                            allStaffInstanceIds.RemoveAt(m);
                            continue;
                        }
                    }

                }

                m++;
            }

            // Every unit still in the list gets a freshly generated crop order. If no harvest
            // dispatcher for that crop has room, the unit stays in unitIds and is tried again next
            // tick.
            foreach (long staffInstanceId in allStaffInstanceIds)
            {
                Unit staff = context.game.GetUnit(staffInstanceId);

                if (staff != null)
                {
                    string cropTemplateId;
                    int count;
                    this.cropSelector.GenerateCropOrder(gardenLogicContext, out cropTemplateId, out count);
                    AIDispatchHarvestCrop harvestDispatch = this.GetFirstAvailableAIDispatchHarvestCrop(context, cropTemplateId);

                    if (harvestDispatch != null)
                    {
                        harvestDispatch.AcceptUnit(context, staff);
                        this.unitIds.Remove(staffInstanceId);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by request id; returns null once the request has been removed.
        /// </summary>
        public AIRequest GetAIRequestById(long reqId)
        {
            foreach (AIRequest airequest in this.aiRequests)
            {
                if (airequest.requestInstanceId == reqId)
                    return airequest;
            }

            return null;
        }

        /// <summary>
        /// MamaBear's eating dispatcher is checked first, then the table list; null when no seat
        /// matches.
        /// </summary>
        public AIDispatchEatAtTable GetEatAtTableDispatchBySeatPlacementId(string seatPlacementId)
        {
            if (this.aiDispatchMamaBear.seatPlacementId == seatPlacementId)
                return this.aiDispatchMamaBear;

            foreach (AIDispatchEatAtTable aidispatchEatAtTable in this.aiDispatchEatAtTables)
            {
                if (aidispatchEatAtTable.seatPlacementId == seatPlacementId)
                    return aidispatchEatAtTable;
            }

            return null;
        }

        /// <summary>
        /// Returns the first table dispatcher whose unit list holds the guest, or null; only the
        /// eating list is searched, not MamaBear's dispatcher.
        /// </summary>
        public AIDispatchEatAtTable GetEatAtTableDispatchByGuestInstanceId(long unitInstanceId)
        {
            foreach (AIDispatchEatAtTable aidispatchEatAtTable in this.aiDispatchEatAtTables)
            {
                if (aidispatchEatAtTable.unitIds.Contains(unitInstanceId))
                    return aidispatchEatAtTable;
            }

            return null;
        }

        /// <summary>
        /// Returns the first harvest dispatcher for the crop that is below capacity, or null when
        /// all are full or none matches.
        /// </summary>
        public AIDispatchHarvestCrop GetFirstAvailableAIDispatchHarvestCrop(LogicContext context, string cropTemplateId)
        {
            foreach (AIDispatchHarvestCrop aidispatchHarvestCrop in this.aiDispatchHarvestCrops)
            {
                if (!(aidispatchHarvestCrop.cropTemplateId != cropTemplateId))
                {
                    if (!aidispatchHarvestCrop.IsMaxCapacity(context))
                        return aidispatchHarvestCrop;
                }
            }

            return null;
        }

        public AIDispatchServeCrop GetServeCropDispatchBySeatPlacementId(string seatPlacementId)
        {
            foreach (AIDispatchServeCrop aidispatchServeCrop in this.aiDispatchServeCrops)
            {
                if (aidispatchServeCrop.seatPlacementId == seatPlacementId)
                    return aidispatchServeCrop;
            }

            return null;
        }

        /// <summary>
        /// Floor index 0 is the lounge, so crop floor index n maps to harvest dispatcher n - 1,
        /// following the cropFloorDefs order used in Init.
        /// </summary>
        public AIDispatchHarvestCrop GetAIDispatchHarvestCropByFloorId(GardenLogicContext context, string floorId)
        {
            int floorIndex = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId).GetFloorIndex(floorId);
            return this.aiDispatchHarvestCrops[floorIndex - 1];
        }

        private AIDispatch GetDispatchById(string id)
        {
            foreach (AIDispatch aidispatch in this.allAIDispatch)
            {
                if (aidispatch.dispatcherId == id)
                    return aidispatch;
            }

            return null;
        }

        /// <summary>
        /// Scores each connector by the squared distance from startPos to its start point plus the
        /// squared distance from endPos to its end point; squared distances skip the square root. A
        /// start 3 units away and an end 4 units away score 9 + 16 = 25. The lowest score wins,
        /// ties keep the earlier connector, and an empty list gives null.
        /// </summary>
        public AIDispatchUseConnector GetNearestConnectorDispatch(Vector3 startPos, Vector3 endPos)
        {
            float nearestSqrDistance = float.MaxValue;
            AIDispatchUseConnector result = null;
            foreach (AIDispatchUseConnector aidispatchUseConnector in this.aiDispatchUseConnectors)
            {
                float startSqrDistance = (aidispatchUseConnector.placementPtFrom.GetPositionInWorldSpace() - startPos).sqrMagnitude;
                float endSqrDistance = (aidispatchUseConnector.placementPtTo.GetPositionInWorldSpace() - endPos).sqrMagnitude;
                float sqrDistance = startSqrDistance + endSqrDistance;

                if (sqrDistance < nearestSqrDistance)
                {
                    nearestSqrDistance = sqrDistance;
                    result = aidispatchUseConnector;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the index of the first request of type T that matches both the guest and the
        /// staff id, or -1 if none matches.
        /// </summary>
        private int GetAIRequestIndex<T>(long staffInstanceId, long guestInstanceId) where T : AIRequest
        {
            for (int i = 0; i < this.aiRequests.Count; i++)
            {
                AIRequest airequest = this.aiRequests[i];

                if (airequest is T && airequest.guestInstanceId == guestInstanceId && airequest.staffInstanceId == staffInstanceId)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// A guest waiting to order adds one take-order request. A guest waiting for crops adds one
        /// crop-order request per unit of each order, so an order with originalCount 3 adds three
        /// requests. Other actions add nothing.
        /// </summary>
        public void OnAIActionStarted(Unit unit, AIAction action)
        {
            if (action is AIActionWaitToOrder)
            {
                this.aiRequests.Add(AIRequestFactory.CreateAIRequestTakeOrder(unit.instanceId));
                return;
            }
            if (action is AIActionWaitForCrop)
            {
                AIActionWaitForCrop aiactionWaitForCrop = action as AIActionWaitForCrop;

                foreach (CropOrder cropOrder in aiactionWaitForCrop.orders)
                {
                    for (int i = 0; i < cropOrder.originalCount; i++)
                        this.aiRequests.Add(AIRequestFactory.CreateAIRequestCropOrder(unit.instanceId, cropOrder.cropTemplateId));
                }
            }
        }

        /// <summary>
        /// A finished ordering or serving action removes one matching request of the matching kind.
        /// Each serve completion clears one of the per-unit crop requests, and nothing is removed
        /// when no match is found.
        /// </summary>
        public void OnAIActionCompleted(Unit unit, AIAction action)
        {
            int requestIndex = -1;
            if (action is AIActionOrdering)
            {
                AIActionOrdering aiactionOrdering = (AIActionOrdering)action;
                requestIndex = this.GetAIRequestIndex<AIRequestTakeOrder>(unit.instanceId, aiactionOrdering.targetGuestInstanceId);
            }
            else if (action is AIActionServeOrder)
            {
                AIActionServeOrder aiactionServeOrder = (AIActionServeOrder)action;
                requestIndex = this.GetAIRequestIndex<AIRequestCropOrder>(unit.instanceId, aiactionServeOrder.targetGuestInstanceId);
            }
            if (requestIndex >= 0)
                this.aiRequests.RemoveAt(requestIndex);
        }
    }
}
