/*
 * Base class for buffs. Subclasses override the OnBuff* hooks, which by default do nothing, to
 * change game values or react to events. They fill des and desKeyToNames so that GetDynamicTooltip
 * can render a description. Each tooltip key is resolved only when shown, by reading the named
 * public field by reflection at the viewer's current and next level. Per-level stats are stored in
 * arrays indexed by level minus one, built by InitSkillStats and read with GetStatsByLvl. A mover
 * loop is also provided: OnBuffUpdateMover, called each update, switches between a working plan
 * and a resting plan that subclasses set up through four virtual getters, and keeps the current
 * mode in moveState.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.Util;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class Buff
    {
        /// <summary>
        /// Description given to every tooltip built by GetDynamicTooltip; subclasses assign it in
        /// their constructors.
        /// </summary>
        public StringParamLoc des;
        /// <summary>
        /// Key-to-field bindings, normally built by InitAbilityDesKeyNames; null means the tooltip
        /// gets no key/value pairs.
        /// </summary>
        public DynamicTooltip.TooltipData[] desKeyToNames;

        /// <summary>
        /// Current mover mode, "Work" or "Rest" once set and null before the first update; a change
        /// of mode clears the queued AI actions. It lives on the buff instance, and BuffLibrary
        /// caches one instance per id.
        /// </summary>
        protected string moveState;

        /// <summary>
        /// Parses a flat token list into one TooltipData per key. A key string matching the regex
        /// (underscore, capital letter, digit, e.g. "_X1") starts a group, the next non-key string
        /// is the field name, and an optional ValueMode in the group sets its mode (last one wins,
        /// default None). E.g. ("_X1", "chances", Percent, "_X2", "growItemName") yields (_X1,
        /// chances, Percent) and (_X2, growItemName, None). Throws when the list is empty, doesn't
        /// start with a key, a group has no name or two names, or a token is neither a string nor a
        /// ValueMode.
        /// </summary>
        protected DynamicTooltip.TooltipData[] InitAbilityDesKeyNames(params object[] keyNamesMode)
        {
            List<DynamicTooltip.TooltipData> list = new();

            Regex keyRegex = new Regex(@"^[_][A-Z][0-9]$");

            string key = null;
            string name = null;
            DynamicTooltip.ValueMode valueMode = global::DynamicTooltip.ValueMode.None;
            for (int i = 0; i < keyNamesMode.Length; ++i)
            {
                object token = keyNamesMode[i];
                if (token is string)
                {
                    string val = (string) token;

                    if (keyRegex.Match(val).Success)
                    {
                        // we are switching to key
                        if (i == 0)
                        {
                            key = val;
                        }
                        else
                        {
                            // A key after the first one closes the previous group, which must
                            // already have both a key and a name.
                            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(name))
                            {
                                throw new UnityException($"Unexpected Key: {key}");
                            }

                            list.Add(DynamicTooltip.CreateData(key, name, valueMode));
                            key = val;
                            // Name and mode are reset so the new group doesn't inherit them from
                            // the previous one.
                            name = null;
                            valueMode = global::DynamicTooltip.ValueMode.None;                            
                        }
                    }
                    else
                    {
                        // we already have fieldName
                        if (string.IsNullOrEmpty(name))
                        {
                            name = val;
                        }
                        else
                        {
                            throw new UnityException($"UnexpectedField: {name}");
                        }
                    }
                }
                else if (token is DynamicTooltip.ValueMode)
                {
                    valueMode = (DynamicTooltip.ValueMode) token;
                }
                else
                {
                    throw new UnityException($"Unexpected token type: {token}");
                }
            }

            // The last group has no following key to close it, so it is checked and added here.
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(name))
            {
                throw new UnityException($"Unfulfilled: Key: {key} fieldName {name}");
            }
            list.Add(DynamicTooltip.CreateData(key, name, valueMode));

            return list.ToArray();
        }

        /// <summary>
        /// Builds one value per unit level (maxUnitLvl entries) as an arithmetic series where entry
        /// i is startingValue + i*delta, e.g. (10, 5) gives 10, 15, 20 and so on; with maxUnitLvl
        /// of zero the array is empty.
        /// </summary>
        protected static int[] InitSkillStats(int startingValue, int delta)
        {
            int[] startingValues = new int[CoreGameSettings.GetSettings().maxUnitLvl];

            for (int i = 0; i < startingValues.Length; ++i)
            {
                if (i == 0)
                {
                    startingValues[i] = startingValue;
                }
                else
                {
                    startingValues[i] = startingValues[i - 1] + delta;
                }
            }

            return startingValues;
        }

        /// <summary>
        /// Same series for SkyNum values, built with SkyNum's + operator.
        /// </summary>
        protected static SkyNum[] InitSkillStats(SkyNum startingValue, SkyNum delta)
        {
            SkyNum[] startingValues = new SkyNum[CoreGameSettings.GetSettings().maxUnitLvl];

            for (int i = 0; i < startingValues.Length; ++i)
            {
                if (i == 0)
                {
                    startingValues[i] = startingValue;
                }
                else
                {
                    startingValues[i] = startingValues[i - 1] + delta;
                }
            }

            return startingValues;
        }

        /// <summary>
        /// Reads the entry for a 1-based level, clamping out-of-range levels to the ends: with 20
        /// entries, level 1 and any level below 1 read index 0, and level 25 reads index 19. The
        /// array must be non-empty.
        /// </summary>
        protected static T GetStatsByLvl<T>(T[] values, int level)
        {
            int adjustedLvl = level - 1;
            adjustedLvl = Mathf.Clamp(adjustedLvl, 0, values.Length - 1);
            return values[adjustedLvl];
        }

        /// <summary>
        /// Creates a new tooltip on each call: the description is set first, then the subclass hook
        /// adds key/value pairs.
        /// </summary>
        public virtual DynamicTooltip GetDynamicTooltip()
        {
            DynamicTooltip dynamicTooltip = new DynamicTooltip();

            dynamicTooltip.SetDescription(des);

            OnCreateDynamicTooltip(dynamicTooltip);

            return dynamicTooltip;
        }

        /// <summary>
        /// For each binding, registers a callback that formats the named field only when the
        /// tooltip asks with a context, so the values follow the levels in that context rather than
        /// those at build time. Overrides can add more pairs or replace this behaviour.
        /// </summary>
        protected virtual void OnCreateDynamicTooltip(DynamicTooltip dynamicTooltip)
        {
            if (desKeyToNames == null)
            {
                return;
            }

            foreach (DynamicTooltip.TooltipData data in desKeyToNames)
            {
                // The foreach variable is captured per iteration, so each callback keeps its own
                // binding.
                dynamicTooltip.AddKeyValuePair(data.key, data.valueMode, (context, valueMode) => { return GetFieldString(data.fieldName, context, valueMode); });
            }
        }

        /// <summary>
        /// Formats an int and its increase in the Level colour, e.g. (10, 13) gives "10 (+3)"; a
        /// null, equal or smaller value2 shows just "10".
        /// </summary>
        protected string GetFieldStringCustomInt(int value1, int? value2)
        {
            int diff = 0;

            if (value2 != null)
            {
                diff = 0;
                diff = (int) value2 - value1;
            }

            if (diff > 0)
            {
                return $"{value1} (+{diff})".ToColorString(TooltipConstants.ColorType.Level);
            }

            return value1.ToString().ToColorString(TooltipConstants.ColorType.Level);
        }

        /// <summary>
        /// Looks up a public field of the runtime type by name; if none matches, the field name
        /// itself is returned as the text. Per-level arrays show the current level's value and,
        /// when nextLevel differs and the value changes, the change to the next level; string
        /// arrays show only the current entry, and any other value is shown through ToString.
        /// </summary>
        protected string GetFieldString(string fieldName, DynamicTooltip.DynamicTooltipContext context, DynamicTooltip.ValueMode valueMode)
        {
            FieldInfo fieldInfo = this.GetType()?.GetField(fieldName);
            if (fieldInfo == null)
            {
                return fieldName;
            }

            object fieldValue = fieldInfo.GetValue(this);

            string valueStr = null;
            string valueDiffStr = null;
            bool isGreater = true;
            bool isShowColor = true;

            if (fieldValue is int[])
            {
                int curValue = GetStatsByLvl((int[]) fieldValue, context.curLevel);

                int nextValue = curValue;
                if (context.nextLevel != context.curLevel)
                {
                    nextValue = GetStatsByLvl((int[]) fieldValue, context.nextLevel);
                }

                valueStr = curValue.ToString();

                // The difference stays null when nothing changes, which drops the bracketed part
                // below.
                valueDiffStr = nextValue == curValue ? null : (nextValue - curValue).ToString();
                // A negative difference already carries its minus sign from ToString, so only the
                // plus sign is tracked.
                if (nextValue < curValue)
                {
                    isGreater = false;
                }
            }
            else if (fieldValue is float[])
            {
                float curValue = GetStatsByLvl((float[]) fieldValue, context.curLevel);

                float nextValue = curValue;
                if (context.nextLevel != context.curLevel)
                {
                    nextValue = GetStatsByLvl((float[]) fieldValue, context.nextLevel);
                }

                // Floats are shown with one decimal, e.g. chances moving from level 3 to level 4
                // gives "6.5" and a difference of "0.5".
                valueStr = curValue.ToString("0.0");

                valueDiffStr = nextValue == curValue ? null : (nextValue - curValue).ToString("0.0");
                if (nextValue < curValue)
                {
                    isGreater = false;
                }
            }
            else if (fieldValue is SkyNum[])
            {
                SkyNum curValue = GetStatsByLvl((SkyNum[]) fieldValue, context.curLevel);
                
                // Same logic as the int case, written as one conditional.
                SkyNum nextValue = context.nextLevel != context.curLevel ? GetStatsByLvl((SkyNum[]) fieldValue, context.nextLevel) : curValue;

                valueStr = curValue.ToString();
                valueDiffStr = nextValue == curValue ? null : (nextValue - curValue).ToString();
                if (nextValue < curValue)
                {
                    isGreater = false;
                }
            }
            else if (fieldValue is string[])
            {
                // String arrays never get a difference shown.
                valueStr = GetStatsByLvl((string[]) fieldValue, context.curLevel);
            }
            else
            {
                valueStr = fieldValue.ToString();
            }

            using (StringBuild valueStrBuilder = StringBuild.Get())
            using (StringBuild valueDiffStrBuilder = StringBuild.Get())
            {
                // Percent mode only appends a percent sign and never scales the number, so fields
                // store percent values such as 6.5 for 6.5%.
                if (valueMode == DynamicTooltip.ValueMode.Percent)
                {
                    // Deprecated the percent mode. Supports both % & raw number anyway
                    valueStrBuilder.Append(valueStr).Append("%");
                }
                else
                {
                    valueStrBuilder.Append(valueStr);
                }

                if (valueDiffStr != null)
                {
                    string signs = isGreater ? "+" : "";
                    // Deprecated the percent mode. Supports both % & raw number anyway
                    if (valueMode == DynamicTooltip.ValueMode.Percent)
                    {
                        // {1}{0} puts the sign before the number: a change of 0.5 in Percent mode
                        // gives " (+0.5%)", and a change of -2 in other modes gives " (-2)".
                        valueDiffStrBuilder.AppendFormat(" ({1}{0}%)", valueDiffStr, signs);
                    }
                    else
                    {
                        valueDiffStrBuilder.AppendFormat(" ({1}{0})", valueDiffStr, signs);
                    }
                }
                
                if (isShowColor)
                {
                    // The value takes the Level colour and the bracketed difference takes Gray,
                    // e.g. "6.5%" followed by " (+0.5%)".
                    return valueStrBuilder.ToString().ToColorString(TooltipConstants.ColorType.Level) + valueDiffStrBuilder.ToString().ToColorString(TooltipConstants.ColorType.Gray);
                }
                else
                {
                    return valueStrBuilder.Append(valueDiffStrBuilder).ToString();
                }
            }
        }

        /// <summary>
        /// These return-value hooks give back the value they receive, so a buff that doesn't
        /// override them leaves cook time, bake bonus and hatch bonus unchanged.
        /// </summary>
        public virtual SkyNum OnBuffPreGetCookTime(GameLogicContext context, long unitInstanceId, SkyNum curCookTime)
        {
            return curCookTime;
        }

        public virtual int OnBuffBakeGetBonus(GameLogicContext context, long unitInstanceId, string breadId, int curBonus)
        {
            return curBonus;
        }

        /// <summary>
        /// The event hooks from here on are empty; subclasses override the ones they react to.
        /// </summary>
        public virtual void OnBuffTreasureHuntDigGetBonus(GameLogicContext context, long unitInstanceId, LootData.Chest baseReward, List<LootData.Chest> bonusRewards)
        {
        }

        public virtual void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {

        }

        public virtual void OnBuffCamp(GameLogicContext context, long unitInstanceId, Unit camper)
        {

        }

        public virtual void OnBuffCafeFoodOrder(GameLogicContext context, long unitInstanceId, Unit orderingUnit, string cafeRecipeId)
        {
        }

        public virtual void OnBuffPay(GameLogicContext context, long unitInstanceId, Unit payer, string placementPointId, List<Item> paidItems)
        {
        }

        public virtual void OnBuffWatchAd(GameLogicContext context, long unitInstanceId)
        {
        }

        public virtual void OnBuffItemPickedUp(GameLogicContext context, long unitInstanceId, Item item)
        {
        }

        public virtual void OnBuffUnitExitRoom(GameLogicContext context, long unitInstanceId, string roomId, Unit exitUnit)
        {
        }

        public virtual void OnBuffUnitEnterRoom(GameLogicContext context, long unitInstanceId, string roomId, Unit enteredUnit)
        {
        }

        public virtual void OnBuffClaimGrowPot(GameLogicContext context, long unitInstanceId, LootData.Chest loot, string decorSlotId)
        {
        }

        public virtual void OnBuffClaimMaker(GameLogicContext context, long unitInstanceId, LootData.Chest loot, string decorSlotId)
        {
        }

        public virtual int OnBuffHatchEggGetBonus(GameLogicContext context, long unitInstanceId, string fairyId, int curBonus)
        {
            return curBonus;
        }

        public virtual void OnBuffUnlockSkin(GameLogicContext context, long unitInstanceId, string skinId)
        {

        }

        /// <summary>
        /// Returns the first wander dispatcher under aiDispatchWander whose roomTemplateId equals
        /// the given id, or null when none matches.
        /// </summary>
        protected AIDispatchWander GetAIDispatchWanderByRoomTemplateId(AIDispatchCoreGame aiDispatchCoreGame, string roomTemplateId)
        {
            foreach (AIDispatchWander childDispatch in aiDispatchCoreGame.aiDispatchWander.GetAllDispatcherChildren())
            {
                if (childDispatch.roomTemplateId == roomTemplateId)
                {
                    return childDispatch;
                }
            }

            return null;
        }

        /// <summary>
        /// Same search over the children of the special-drops dispatcher; unlike the wander
        /// version, this one is static.
        /// </summary>
        protected static AIDispatchWander GetAIDispatchSpecialDropsByRoomTemplateId(AIDispatchCoreGame aiDispatchCoreGame, string roomTemplateId)
        {
            foreach (AIDispatchWander childDispatch in aiDispatchCoreGame.aiDispatchSpecialDrops.GetAllDispatcherChildren())
            {
                if (childDispatch.roomTemplateId == roomTemplateId)
                {
                    return childDispatch;
                }
            }

            return null;
        }

        /// <summary>
        /// The four mover getters throw unless overridden: the working path calls this one,
        /// IsMoverWorkingFaceWanderPoint and GetMoverWorkIdleSec, and the resting path calls only
        /// GetMoverRestIdleSec.
        /// </summary>
        protected virtual string GetMoverWorkingWanderPoint(GameLogicContext context)
        {
            throw new UnityException("GetWorkWanderPoint must be implemented if you want to use Mover");
        }

        protected virtual bool IsMoverWorkingFaceWanderPoint(GameLogicContext context, string wanderPlacementId)
        {
            throw new UnityException("IsFaceWanderPoint must be implemented if you want to use Mover");
        }

        protected virtual float GetMoverRestIdleSec(GameLogicContext context)
        {
            throw new UnityException("GetMoverRestIdleSec must be implemented if you want to use Mover");
        }

        protected virtual float GetMoverWorkIdleSec(GameLogicContext context)
        {
            throw new UnityException("GetMoverWorkIdleSec must be implemented if you want to use Mover");
        }

        /// <summary>
        /// Drives a staff unit between the work and rest plans and is meant to be called every
        /// update. Nothing happens until the staff AI has finished initializing the unit. The flag
        /// picks the plan on each call, so flipping it switches plans on the next call.
        /// targetRoomId is used only by the resting plan, to find its wander dispatcher.
        /// </summary>
        protected void OnBuffUpdateMover(string targetRoomId, GameLogicContext context, float deltaTime, Unit unitOwner, AIUnit aiUnit, bool isWorkingOrStartingWork)
        {
            if (!context.ai.aiStaff.IsInitComplete(aiUnit))
            {
                return;
            }

            if (isWorkingOrStartingWork)
            {
                OnBuffUpdateMoverWorking(targetRoomId, context, deltaTime, unitOwner, aiUnit);
            }
            else
            {
                OnBuffUpdateMoverResting(targetRoomId, context, deltaTime, unitOwner, aiUnit);
            }
        }

        /// <summary>
        /// Queues one work cycle: move to the working wander point, optionally face it, then wait.
        /// A new cycle is queued only when the unit has no actions or its actions are completed, so
        /// calling this every frame repeats the cycle.
        /// </summary>
        private void OnBuffUpdateMoverWorking(string targetRoomId, GameLogicContext context, float deltaTime, Unit staffUnit, AIUnit staffAiUnit)
        {
            // Entering Work from another mode drops the rest plan at once instead of letting it
            // finish.
            if (moveState != "Work")
            {
                staffAiUnit.ClearAiAction();
                moveState = "Work";
            }

            if (staffAiUnit.GetNumAIActions() > 0 && !staffAiUnit.IsActionsCompleted())
            {
                return;
            }

            RoomsSubView rsv = context.view.GetSubView<RoomsSubView>();
            RoomView rv = rsv?.GetRoomViewByUnit(staffUnit);

            // Completed actions are cleared before the next cycle is added.
            staffAiUnit.ClearAiAction();

            // Move to wander point
            Vector2 start = rv.RoomToWorldPosition(staffUnit.pos);
            AIDispatchCoreGame aiCoreGame = context.ai.aiCoreGame as AIDispatchCoreGame;
            string workWanderPlacementId = GetMoverWorkingWanderPoint(context);
            Placement workWanderPlacement = rv.GetPlacementPoint(workWanderPlacementId);
            // The goal comes from the game model in room space and is converted to world space,
            // the same as the start.
            Vector2 goal = context.game.GetPlacementPosInRoomSpaceById(workWanderPlacementId);
            staffAiUnit.AddAiAction(aiCoreGame.GenerateMoveActions(start, rv.RoomToWorldPosition(goal), staffUnit.GetMoveSpeed(), context.view, false));

            // Face camera
            if (IsMoverWorkingFaceWanderPoint(context, workWanderPlacementId))
            {
                // Added after the move actions, so it follows them in the unit's action list.
                staffAiUnit.AddAiAction(new AIActionFaceDirection(workWanderPlacementId, false));
            }

            // Wait
            float idleSec = GetMoverWorkIdleSec(context);
            // The wait ends the cycle; once it completes, the next update queues a new cycle.
            staffAiUnit.AddAiAction(new AIActionWait(idleSec, false));
        }

        /// <summary>
        /// Queues one rest cycle: walk to a random eligible node of the target room's wander
        /// dispatcher, then wait for GetMoverRestIdleSec seconds.
        /// </summary>
        protected void OnBuffUpdateMoverResting(string targetRoomId, GameLogicContext context, float deltaTime, Unit staffUnit, AIUnit staffAiUnit)
        {
            if (moveState != "Rest")
            {
                staffAiUnit.ClearAiAction();
                moveState = "Rest";
            }

            // The dispatcher is looked up on every call, even while the unit is still busy; an id
            // with no matching dispatcher gives null here.
            AIDispatchCoreGame aiCoreGame = context.ai.aiCoreGame as AIDispatchCoreGame;
            AIDispatchWander aiDispatchWander = GetAIDispatchWanderByRoomTemplateId(aiCoreGame, targetRoomId);

            if (staffAiUnit.GetNumAIActions() > 0 && !staffAiUnit.IsActionsCompleted())
            {
                return;
            }

            RoomsSubView rsv = context.view.GetSubView<RoomsSubView>();
            RoomView rv = rsv?.GetRoomViewByUnit(staffUnit);

            staffAiUnit.ClearAiAction();

            // Move to a random wander point
            Pathfinding.GridNode node = aiDispatchWander.GetRandomEligibleNode(context.view, context.game);
            // The node position is used directly as a world position, while the unit's room
            // position is converted with RoomToWorldPosition.
            Vector2 goal = (Vector3)node.position;
            Vector2 start = staffUnit.pos;
            staffAiUnit.AddAiAction(aiDispatchWander.GenerateMoveActions(rv.RoomToWorldPosition(start), goal, staffUnit.GetMoveSpeed(), context.view, false));

            // Wait
            float idleSec = GetMoverRestIdleSec(context);
            staffAiUnit.AddAiAction(new AIActionWait(idleSec, false));
        }
    }
}
