/*
 * Runs one camping spot tied to a decor slot, holding at most one guest at a time. It walks or
 * snaps that guest to the slot's entrance, keeps it camping until a computed time, has it pay, and
 * then hands it to the next dispatcher. Every tick refreshes decorSlot from the game, spawns a
 * guest when the slot is free, and moves the held guest on by checking which action types its
 * queue already contains. The camper's template id and end time are kept in the decor slot's data
 * store, so a stay in progress can be recreated and resumed by snapping instead of walking.
 */
using System;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.Numeric;
using UnityEngine;

using ServerTimeUtility = ServerTimeSubManager;

namespace Miraren.TravellersCafe.AI
{
    public class AIDispatchCamp : AIDispatchBase
    {
        /// <summary>
        /// Data store keys on the decor slot: the first holds the camping guest's template id while
        /// a stay is running, the second holds the stay's end as Unix seconds.
        /// </summary>
        private const string KEY_CAMP_UNIT_TEMPLATE = "AIDispatchCamp.camperUnitTemplate";
        private const string KEY_CAMP_UNTIL = "AIDispatchCamp.campUntilUnix";

        /// <summary>
        /// Normal length of a stay in seconds; for example, 3600 sets the end to server time plus
        /// one hour.
        /// </summary>
        private int campSec;

        public string decorSlotId;
        public string entrancePlacementId;
        public string pickupPlacementId;
        /// <summary>
        /// Replaced at the start of every OnUpdate10FPS and null until the first tick.
        /// </summary>
        public DecorSlot decorSlot;

        public AIDispatchCamp(string dispatcherId, AIDispatch next
                            , string decorSlotId, string entrancePlacementId, string pickupPlacementId
                            , int campSec)
                    : base(dispatcherId, next)
        {
            this.decorSlotId = decorSlotId;
            this.entrancePlacementId = entrancePlacementId;
            this.pickupPlacementId = pickupPlacementId;
            this.campSec = campSec;
        }

        /// <summary>
        /// Counts as full when a unit is held, no decor is placed, or the slot has no unlocked
        /// player decors; a null decorSlot also counts as full through the null-conditional checks.
        /// </summary>
        public override bool IsMaxCapacity(GameLogicContext context)
        {
            return (unitIds.Count > 0 || decorSlot?.curDecorId == null || decorSlot?.CountNumPlayerDecorsUnlocked() == 0);
        }

        /// <summary>
        /// A default context is enough here, since IsMaxCapacity reads only unitIds and decorSlot.
        /// </summary>
        public override bool IsCanAccept(AIUnit aiUnit)
        {
            // this dispatcher / decor slot can only have one unit at a time.
            return (!IsMaxCapacity(default(GameLogicContext))
                    && base.IsCanAccept(aiUnit));
        }

        public override void OnUpdate10FPS(GameLogicContext context, float deltaTime)
        {
            var game = context.game;
            // Must run before the checks below, because IsMaxCapacity and the data store helpers
            // all read this field.
            decorSlot = game.GetDecorSlot(decorSlotId);
            if (decorSlot?.curDecorId == null)
            {
                return;
            }
            if (unitIds.Count <= 0 
                && !IsMaxCapacity(context))
            {
                OnUpdate10FPSNoUnitAssigned(context);
            }
            else 
            {
                OnUpdate10FPSUnitAssigned(context);
            }
        }

        private void OnUpdate10FPSNoUnitAssigned(GameLogicContext context)
        {
            // No guests are spawned until the FirstCamper tutorial is finished.
            if (!context.game.tutorialManager.IsTutorialComplete("FirstCamper"))
            {
                return;
            }

            // CREATE UNIT AT THIS POINT.
            var unitTemplateId = GetDecorSlotCamperTemplateId();
            var campUntil = GetDecorSlotCampUntil(decorSlot);
            // A stored template means a stay was already running, so a guest of that same template
            // is recreated with the snap flag; otherwise CreateNewGuest is left to pick the guest.
            if (!String.IsNullOrEmpty(unitTemplateId))
            {
                // snap.
                context.ai.CreateNewGuest(unitTemplateId, dispatcherId, null, null, true);
            }
            else
            {
                context.ai.CreateNewGuest(null, dispatcherId, null, null, false);
            }
        }

        private void OnUpdate10FPSUnitAssigned(GameLogicContext context)
        {
            var game = context.game;
            var ai = context.ai;
            // i only advances when the unit stays; after RemoveAt, the next unit has moved into
            // slot i.
            for (int i = 0; i < unitIds.Count;)
            {
                var unitId = unitIds[i];
                var unit = game.GetUnitByInstanceId(unitId);
                var roomOfUnit = game.GetRoomByUnit(unit);
                var aiUnit = ai.GetAIUnit(unitId);
                bool isHaveActions = aiUnit.IsHaveActions();
                bool isActionsCompelted = aiUnit.IsActionsCompleted();

                // An empty queue with a stored template means a resumed stay, so the guest snaps
                // to the site and gets its camping actions in the same tick, without waiting to
                // enter.
                if (!isHaveActions
                    && !String.IsNullOrEmpty(GetDecorSlotCamperTemplateId()))
                {
                    GenerateMoveToCampSiteActions(context, aiUnit, unit, true);
                    GenerateCampingActions(context, aiUnit, unit);
                }
                else if (!isHaveActions)
                {
                    GenerateMoveToCampSiteActions(context, aiUnit, unit, false);
                }
                else if (isActionsCompelted
                        && aiUnit.GetAIActionIndexByType<AIActionCamp>() < 0)
                {
                    GenerateCampingActions(context, aiUnit, unit);

                    var campAction = aiUnit.GetAIActionByIndex(aiUnit.GetAIActionIndexByType<AIActionCamp>()) as AIActionCamp;
                    SetDecorSlotCamperTemplateId(unit.templateId);
                    SetDecorSlotCampUntil(decorSlot, campAction.endAt);
                }
                else if (isActionsCompelted
                        && aiUnit.GetAIActionIndexByType<AIActionPay>() < 0)
                {
                    SetAIUnitActionsPay(context.game, context.view, unit, aiUnit);
                    SetDecorSlotCamperTemplateId(null);
                }
                else if (isActionsCompelted)
                {
                    aiUnit.OnDispatcherDone(dispatcherId);
                    unitIds.RemoveAt(i);
                    nextDispatcher.AcceptUnit(context, aiUnit);
                    continue;
                }
                i += 1;
            }
        }

        /// <summary>
        /// Spawns a snapped tutorial guest at the camp room's first door whose side room lies
        /// inside; returns what CreateNewGuest returns and throws when the camp room has no such
        /// door.
        /// </summary>
        public long TutorialCreateUnit(GameLogicContext context, string unitTemplateId)
        {
            var campRoom = RoomData.GetRoomByTemplateId(CoreGameSettings.GetSettings().campRoomId);
            string campDoorPlacementId = null;
            foreach (var sideRoom in campRoom.sideRooms)
            {
                if (sideRoom.roomDir == RoomData.RoomDir.inside)
                {
                    campDoorPlacementId = sideRoom.doorPlacementId;
                    break;
                }
            }
            if (campDoorPlacementId == null)
            {
                throw new UnityException("[AIDispatchCamp].TutorialCreateUnit failed to find side placement");
            }
            return context.ai.CreateNewGuest(unitTemplateId, dispatcherId, CoreGameSettings.GetSettings().campRoomId, campDoorPlacementId, true);
        }

        public static bool IsHaveCamper(DecorSlot decorSlot)
        {
            // Static so callers can ask about any slot; true while a template id is stored.
            return !String.IsNullOrEmpty(decorSlot.GetDataStoreValue<string>(KEY_CAMP_UNIT_TEMPLATE, null));
        }

        private string GetDecorSlotCamperTemplateId(DecorSlot decorSlotOverride = null)
        {
            return decorSlot.GetDataStoreValue<string>(KEY_CAMP_UNIT_TEMPLATE, null);
        }

        private void SetDecorSlotCamperTemplateId(String unitTemplateId)
        {
            decorSlot.SetDataStoreValue(KEY_CAMP_UNIT_TEMPLATE, unitTemplateId);
        }

        public static DateTimeOffset GetDecorSlotCampUntil(DecorSlot decorSlot)
        {
            // A slot with no stored value reads 0, which is the Unix epoch.
            return DateTimeOffset.FromUnixTimeSeconds(decorSlot.GetDataStoreValue<Int64>(KEY_CAMP_UNTIL, 0));
        }

        public static void SetDecorSlotCampUntil(DecorSlot decorSlot, DateTimeOffset campUntil)
        {
            // Stored with whole-second precision, so fractions of a second are dropped.
            decorSlot.SetDataStoreValue(KEY_CAMP_UNTIL, campUntil.ToUnixTimeSeconds());
        }

        private void GenerateMoveToCampSiteActions(GameLogicContext context, AIUnit aiUnit, Unit unit, bool isSnap)
        {
            var gameView = context.view;
            var curRoomView = gameView.GetSubView<RoomsSubView>().GetRoomViewByUnit(unit);
            if (curRoomView == null)
            {
                SkyDebug.LogWarning("[AIDispatchCamp].OnUpdate10FPS curRoomView is null");
                return;
            }
            var entrancePlacementPoint = gameView.GetRoomViewByPlacementId(entrancePlacementId)
                                            .GetPlacementPoint(entrancePlacementId);
            // The guest moves at 1.33 times its own speed, so a speed of 3 becomes 3.99.
            aiUnit.AddAiAction(GenerateMoveActions(
                                    curRoomView.RoomToWorldPosition(unit.pos),
                                    entrancePlacementPoint.GetPositionInWorldSpace(),
                                    unit.GetMoveSpeed() * 1.33f,
                                    gameView,
                                    isSnap));

            // make sure we have enough space.
            if (!isSnap)
            {
                // Snapped guests are not held at the entrance.
                aiUnit.AddAiAction(new AIActionCampWaitToEnter(decorSlotId));
            }
        }

        private void GenerateCampingActions(GameLogicContext context, AIUnit aiUnit, Unit unit)
        {
            // figure out time.
            var campUntil = ServerTimeUtility.serverTimeUtc.AddSeconds(campSec);
            // during the tutorial the camp time is only a few seconds.
            if (!context.game.tutorialManager.IsTutorialComplete("FirstCamper"))
            {
                // Overrides the normal length, so campSec has no effect until the tutorial is
                // complete.
                campUntil = ServerTimeUtility.serverTimeUtc.AddSeconds(3);
            }
            var unitTemplateId = GetDecorSlotCamperTemplateId();
            if (!String.IsNullOrEmpty(unitTemplateId))
            {
                var prevCampIndefinitelyFromDate = GetDecorSlotCampUntil(decorSlot);
                // For a resumed stay the end is the earlier of the stored end and a full new stay,
                // so resuming never extends it; for example, a stored end 10 minutes away with
                // campSec 3600 gives 10 minutes.
                campUntil = prevCampIndefinitelyFromDate < campUntil ? prevCampIndefinitelyFromDate : campUntil;
            }
            else
            {
                // The camp buff applies only to a fresh stay.
                SpecialUnitsBuffManager.OnBuffCamp(context, unit);
            }
            // Queued in order: camp until the end time, face the entrance, then wait until payment
            // is due.
            aiUnit.AddAiAction(new AIActionCamp(decorSlotId, ServerTimeUtility.serverTimeUtc, campUntil));
            aiUnit.AddAiAction(new AIActionFaceDirection(entrancePlacementId, true));
            aiUnit.AddAiAction(new AIActionCampWaitToPay(decorSlotId));
        }

        private void SetAIUnitActionsPay(CoreGame game, CoreGameView gameView, Model.Unit unit, AIUnit aiUnit)
        {
            // LEZ DO CAMP BUFFS:
            SkyNum desiredVal = decorSlot.CountPerkValue(SpecType.CampSpadeAmtTimes1000);
            // The perk value is rounded to the nearest whole number to size the spade chest.
            LootData.Chest chest = LootData.Chest.ChestSpade(desiredVal.RoundToInt());
            // Both placement arguments use the pickup point.
            var payAction = new AIActionPay(new LootData.Chest[]{chest}, pickupPlacementId, pickupPlacementId, 0.33f);
            aiUnit.AddAiAction(payAction); // FINALLY pay the big daddy.
        }
    }
}
