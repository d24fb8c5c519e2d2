/*
 * Sends one unit at a time to use a decor slot and pay for it, then passes it to the next
 * dispatcher. Each tick the slot is re-fetched by decorSlotId, and each held unit moves through
 * stages by its queue. With an empty queue it gets the use actions from GenerateUseAction. Once
 * completed without an AIActionPay, it gets the pay actions from GeneratePayAction, and once
 * completed with one, it is handed on and removed. The unit-state and decor-child options add an
 * action in both stages, passing the state or unit in the use and null in the pay; the
 * view-component option adds one only to the use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using FullSerializer;
using RandomUtil;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.Numeric;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public class AIDispatchPassiveUse : AIDispatchBase
    {
        /// <summary>
        /// Data-store key on the slot for the fractional flour left over after a pay.
        /// </summary>
        const string KEY_FLOUR_REMAINING = "AIDispatchPassiveUseFlour";

        /// <summary>
        /// Not serialized; it is re-fetched from decorSlotId at the start of every update.
        /// </summary>
        [fsIgnore]
        public DecorSlot decorSlot;

        bool isSetDecorChild;
        Type usingUnitStateType;
        Type unitViewCompType;
        public string decorSlotId;

        AIDispatchPassiveUse() : base(null) { }

        public AIDispatchPassiveUse ( string dispatcherId, AIDispatch next, string decorSlotId,
            bool isSetDecorChild = false, Type usingUnitState = null, Type unitViewCompType = null )
            : base ( dispatcherId, next )
        {
            this.decorSlotId = decorSlotId;
            this.isSetDecorChild = isSetDecorChild;
            usingUnitStateType = usingUnitState;
            this.unitViewCompType = unitViewCompType;
        }

        /// <summary>
        /// Full when a unit is already held, so the slot serves one unit at a time. It is also full
        /// while the slot is unknown or empty, or when its decor is not for player use. A decor id
        /// with no DecorData counts as usable.
        /// </summary>
        public override bool IsMaxCapacity ( GameLogicContext context )
        {
            if (unitIds.Count > 0)
                return true;

            if (this.decorSlot == null)
                return true;

            if (this.decorSlot.curDecorId == null)
                return true;

            DecorData decorData = DecorData.GetDecorById(this.decorSlot.curDecorId);
            if (decorData != null && !decorData.isForPlayer)
                return true;

            return false;
        }

        public override bool IsCanAccept ( AIUnit aiUnit )
        {
            // IsMaxCapacity never reads its context, so default is passed; capacity is checked
            // before the base rules.
            return !IsMaxCapacity(default) && base.IsCanAccept ( aiUnit );
        }

        public override void OnUpdate10FPS(GameLogicContext context, float deltaTime)
        {
            CoreGame game = context.game;
            CoreGameAI ai = context.ai;
            CoreGameView view = context.view;

            decorSlot = game.GetDecorSlot(decorSlotId);

            DecorSlotData slotData = decorSlot.GetDecorSlotData();

            int i = 0;
            while (i < unitIds.Count)
            {
                long unitId = unitIds[i];
                Unit unit = game.GetUnitByInstanceId(unitId);
                Room fromRoom = game.GetRoomByUnit(unit);
                AIUnit aiUnit = ai.GetAIUnit(unitId);

                if (!aiUnit.IsHaveActions())
                {
                    GenerateUseAction(game, view, unit, aiUnit);
                }
                else if (aiUnit.IsActionsCompleted())
                {
                    // Is it time to pay, or was the pay already done?
                    if (aiUnit.GetAIActionIndexByType<AIActionPay>() < 0)
                    {
                        // The pay actions are appended after the completed use actions, so the
                        // queue stops counting as completed until they run. The next completion
                        // then finds the pay action and hands the unit on.
                        GeneratePayAction(game, view, aiUnit);
                    }
                    else
                    {
                        // After RemoveAt, continue skips i++ because the next id has shifted into
                        // i.
                        nextDispatcher.AcceptUnit(context, aiUnit);
                        unitIds.RemoveAt(i);
                        continue;
                    }
                }

                i++;
            }
        }

        private void GenerateUseAction ( CoreGame game, CoreGameView gameView, Unit unit, AIUnit aiUnit)
        {
            DecorSlotData slotData = decorSlot.GetDecorSlotData();

            RoomView fromRoomView = gameView.GetSubView<RoomsSubView>().GetRoomViewByUnit(unit);

            // Go attend the decor plz
            string idleToPlacementId = slotData.GetPlacementIdByType ( PlacementType.Idle );
            // The idle placement also picks the room view, and the service point is looked up in
            // that same room view, so both points must belong to it.
            RoomView toRoomView = gameView.GetRoomViewByPlacementId(idleToPlacementId);
            PlacementPoint movePoint = toRoomView.GetPlacementPoint(idleToPlacementId);

            aiUnit.AddAiAction(GenerateMoveActions(fromRoomView.RoomToWorldPosition(unit.pos), movePoint.GetPositionInWorldSpace(), unit.GetMoveSpeed(), gameView, false));
            aiUnit.AddAiAction(new AIActionFaceDirection(idleToPlacementId));

            string serviceToPlacementId = slotData.GetPlacementIdByType(PlacementType.Service);
            if ( !string.IsNullOrEmpty ( serviceToPlacementId ) )
            {
                PlacementPoint serviceToPoint = toRoomView.GetPlacementPoint(serviceToPlacementId);
                // The snap uses the service point's room-space position, after the path move has
                // brought the unit to the idle point.
                aiUnit.AddAiAction(new AIActionSnap(serviceToPoint.GetPositionInRoomSpace()));
                aiUnit.AddAiAction(new AIActionFaceDirection(serviceToPlacementId));
            }

            if ( unitViewCompType != null )
            {
                aiUnit.AddAiAction(new AIActionUnitViewComp(unitViewCompType));
            }

            if ( usingUnitStateType != null )
            {
                // A fresh state instance is made for each use. The type needs a public
                // parameterless constructor, and a type not deriving from UnitState yields null.
                UnitState unitState = Activator.CreateInstance(usingUnitStateType) as UnitState;
                aiUnit.AddAiAction(new AIActionUnitState(unitState));
            }

            if ( isSetDecorChild)
            {
                // Let the view handle this , sloppy
                aiUnit.AddAiAction(new AIActionUsingDecor(decorSlotId, unit));
            }

            // Wait wait wait!
            SkyNum waitTime = GetWaitTime(slotData.useSecMin, slotData.useSecMax, game.Random);
            // Queued last, so the use lasts this many seconds after the unit has arrived and set
            // up.
            aiUnit.AddAiAction(new AIActionWait((float)waitTime));
        }

        /// <summary>
        /// Splits min..max into 8 equal sub-ranges and picks one with weights of 5, 10, 15, 20, 20,
        /// 15, 10 and 5 percent, so the middle sub-ranges come up most often; a second roll then
        /// picks a value within it. Example: min 10 and max 26 give sub-ranges 2 s wide, and a
        /// first roll of 0.4 falls in bucket 3, giving 16-18 s.
        /// </summary>
        private SkyNum GetWaitTime ( SkyNum minSec, SkyNum maxSec, Generator generator )
        {
            // Uses 8 weighted buckets for evenly distributed weighting of large to medium to small
            SkyNum percBucketValue = generator.Range(SkyNum.Zero, SkyNum.One);
            int bucket = 0;
            if ( percBucketValue <= 5.Percent() )
            {
                bucket = 0;
            }
            else if ( percBucketValue <= 15.Percent() )
            {
                bucket = 1;
            }
            else if (percBucketValue <= 30.Percent())
            {
                bucket = 2;
            }
            else if (percBucketValue <= 50.Percent())
            {
                bucket = 3;
            }
            else if (percBucketValue <= 70.Percent())
            {
                bucket = 4;
            }
            else if (percBucketValue <= 85.Percent())
            {
                bucket = 5;
            }
            else if (percBucketValue <= 95.Percent())
            {
                bucket = 6;
            }
            else
            {
                bucket = 7;
            }

            SkyNum bucketRange = (maxSec - minSec) / 8;
            SkyNum bucketMin = minSec + bucketRange * bucket;
            SkyNum bucketMax = bucketMin + bucketRange;

            // Get random in the bucket range
            return generator.Range(bucketMin, bucketMax);
        }

        private void GeneratePayAction(CoreGame game, CoreGameView view, AIUnit aiUnit)
        {
            DecorSlotData slotData = decorSlot.GetDecorSlotData();

            string decorPerkType = slotData.GetPlacementIdByType(PlacementType.Service);
            PlacementPoint decorPerkSpot = null;

            // With a service placement, the unit snaps to it and waits a third of a second before
            // the rest of the pay.
            if (!string.IsNullOrEmpty(decorPerkType))
            {
                decorPerkSpot = view.GetRoomViewByPlacementId(decorPerkType).GetPlacementPoint(decorPerkType);
                aiUnit.AddAiAction(new AIActionSnap(decorPerkSpot.GetPositionInRoomSpace()));
                aiUnit.AddAiAction(new AIActionWait(.33f));
            }

            // The decor-child action is queued again, with null in place of the unit.
            if (isSetDecorChild)
            {
                // Let the view handle this , sloppy
                aiUnit.AddAiAction(new AIActionUsingDecor(decorSlotId, null));
            }

            if (usingUnitStateType != null)
            {
                // The unit state is set to null here, after the use set an instance.
                aiUnit.AddAiAction(new AIActionUnitState(null));
            }

            int acornsToDrop = 0;
            // Flour carried over from earlier pays, zero by default.
            SkyNum flourToDrop = decorSlot.GetDataStoreValue<SkyNum>(KEY_FLOUR_REMAINING, SkyNum.Zero);

            // Only drop acorns if the decor has a room
            Room room = game.GetRoomByDecorSlot(this.decorSlotId);
            if (room != null)
            {
                // Perk values are summed for the slot; acorns are rounded to a whole number, while
                // flour keeps its fraction.
                acornsToDrop = (int)decorSlot.CountPerkValue ( SpecType.AcornsFromUseOnsen ).RoundToInt();
                flourToDrop += decorSlot.CountPerkValue(SpecType.IngredientsFromUseOnsen);
            }

            List<LootData.Chest> drops = new List<LootData.Chest>();
            if (acornsToDrop > 0)
            {
                drops.Add(LootData.Chest.ChestAcorn(acornsToDrop));
            }

            // Only whole flour is dropped and the fraction is stored back. For example, a carry of
            // 0.4 plus a perk of 0.75 gives 1.15, so one flour drops and 0.15 is kept for the next
            // use.
            int flourCount = flourToDrop.FloorToInt();
            if ( flourCount > 0 )
            {
                drops.Add(LootData.Chest.ChestIngredientFlour(flourCount));
                flourToDrop -= flourCount;
            }
            decorSlot.SetDataStoreValue(KEY_FLOUR_REMAINING, flourToDrop);

            // A use normally yields some drop; with no room and under one stored flour the pay is empty.
            if (drops.Count <= 0)
            {
                Debug.LogWarning("Did not pay after using: " + decorSlot.templateId);
            }

            // The use is paid for as CanServe, which the salesman's tips at the kiosks look for, and as USABLE, an item use's
            // pay, which the usage buffs look for (BuffExtraTipsUsageBase).
            string payTo = slotData.GetPlacementIdByType ( PlacementType.Pay );
            // The same Pay placement id is passed for both placement arguments.
            aiUnit.AddAiAction(new AIActionPay(drops.ToArray(), payTo, payTo, -1f) { prop = Item.ItemProperty.CanServe | Item.ItemProperty.USABLE });
        }
    }
}
