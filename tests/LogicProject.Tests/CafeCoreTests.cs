/*
 * Checks the cafe's core rules on a started, fully built cafe: AI action sequences and room paths,
 * moves through the doors, the entrance queue, hand-offs between dispatchers, perk totals, routing
 * weights, buff updates and event handlers. Each test builds its scene through StartCafe, drives
 * time with engine frames of 1/30 s, asserts on model, AI and view state, and resets the engine
 * loop at its end so the next test starts empty. Templates a test adds are removed again. Settings
 * and Console.Out that a test changes are put back, the output in a finally block so that a
 * throwing call still restores it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Miraren;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using CoreGameSettings = Miraren.CoreGameSettings;

namespace LogicProject.Tests
{
    public class CafeCoreTests
    {
        /// <summary>
        /// Resets the engine loop first so no object of an earlier test remains, then adds the
        /// MetaManager object so that it exists when StartBuiltCafe starts the built cafe.
        /// </summary>
        static CoreGameScene StartCafe()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            return StartTests.StartBuiltCafe();
        }

        /// <summary>
        /// Puts a guest of the Rabbit01GuestUnitData template in the given room and wraps it in an
        /// AIUnit registered in unitInstanceToAiUnit under its instance id; the first test shows
        /// that a unit registered there has its actions run by the next frame. No unit view is
        /// made, so a test that needs one creates it itself.
        /// </summary>
        static AIUnit AddGuest(CoreGameScene scene, string roomId)
        {
            Unit unit = scene.game.CreateUnit("Rabbit01GuestUnitData");
            scene.game.GetRoomByTemplateId(roomId).UnitEnterRoom(unit);
            AIUnit aiUnit = new AIUnit(unit);
            scene.ai.unitInstanceToAiUnit.Add(unit.instanceId, aiUnit);
            return aiUnit;
        }

        [Fact]
        public void TC_01_EmptySequenceDoneOnFirstTickAndRoomPathThroughAdjacentRoom()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // An empty list of children: the sequence has nothing to run, and the assert below
            // expects it done after a single frame.
            AIActionSequence sequence = new AIActionSequence(new List<AIAction>());
            AddGuest(scene, settings.cafeRoomId).AddAiAction(sequence);

            EngineLoop.RunFrame(1f / 30f);

            Assert.Equal(AIActionStatus.Done, sequence.status);
            // The returned path starts at the third argument and ends at the second: cafe to camp
            // gives camp then cafe, and sanctuary to camp passes through the cafe and the bakery,
            // four rooms in all.
            Assert.Equal(new List<string> { settings.campRoomId, settings.cafeRoomId },
                AIDispatchBase.FindShortestRoomPathReverse(null, settings.cafeRoomId, settings.campRoomId));
            Assert.Equal(new List<string> { settings.campRoomId, settings.cafeRoomId, settings.bakeryRoomId, settings.sanctuaryRoomId },
                AIDispatchBase.FindShortestRoomPathReverse(null, settings.sanctuaryRoomId, settings.campRoomId));
            EngineLoop.Reset();
        }

        [Fact]
        public void SequenceRunsOneChildPerTickAndSwitchRoomEntersAtTheDoor()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            AIUnit aiUnit = AddGuest(scene, settings.cafeRoomId);
            AIActionSequence sequence = new AIActionSequence(new List<AIAction>
            {
                new AIActionWait(0.05f),
                new AIActionSwitchToRoom(settings.cafeRoomId, settings.campRoomId),
            });
            aiUnit.AddAiAction(sequence);

            // A frame of 1/30 s is about 0.033 s, less than the 0.05 s wait, so after the first
            // frame the unit is still in the cafe.
            EngineLoop.RunFrame(1f / 30f);
            Assert.Equal(settings.cafeRoomId, scene.game.GetRoomByUnit(aiUnit.unit).templateId);
            EngineLoop.RunFrame(1f / 30f);
            EngineLoop.RunFrame(1f / 30f);

            // After three frames, 0.1 s in all, the wait is over and the switch has run: the unit
            // is only in the camp, at the camp's placement point for the door to the cafe, yet the
            // sequence is not done until one frame later, a tick after its last child.
            Assert.Equal(settings.campRoomId, scene.game.GetRoomByUnit(aiUnit.unit).templateId);
            Assert.DoesNotContain(aiUnit.unit, scene.game.GetRoomByTemplateId(settings.cafeRoomId).units);
            Assert.Equal(scene.view.GetPlacementPointById("CampRoomDataToCafeRoomData").GetPositionInRoomSpace(), aiUnit.unit.pos);
            Assert.NotEqual(AIActionStatus.Done, sequence.status);
            EngineLoop.RunFrame(1f / 30f);
            Assert.Equal(AIActionStatus.Done, sequence.status);
            EngineLoop.Reset();
        }

        [Fact]
        public void MoveToAnotherRoomWalksThroughTheDoorsAndArrives()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            AIUnit aiUnit = AddGuest(scene, settings.cafeRoomId);
            // The position is in the cafe's room space; a unit view is made for the unit, and both
            // ends of the move are turned into world positions through their own room views.
            aiUnit.unit.UpdatePos(new Vector2(10f, 3f));
            scene.view.GetRoomViewByRoomId(settings.cafeRoomId).CreateUnitView(scene.game, scene.view, aiUnit.unit, null);
            Vector2 from = scene.view.GetRoomViewByRoomId(settings.cafeRoomId).RoomToWorldPosition(aiUnit.unit.pos);
            Vector2 to = scene.view.GetRoomViewByRoomId(settings.campRoomId).RoomToWorldPosition(new Vector2(5f, 3f));
            // GenerateMoveActions turns the two world points and the unit's move speed into the
            // actions that take it from the cafe to the camp; an idle dispatcher is made only to
            // call it.
            aiUnit.AddAiAction(new AIDispatchIdle("idle").GenerateMoveActions(from, to, aiUnit.unit.GetMoveSpeed(), scene.view));

            // Up to 600 frames, 20 s at 30 frames a second, stopping as soon as every action is
            // completed.
            for (int i = 0; i < 30 * 20 && !aiUnit.IsActionsCompleted(); i++)
            {
                EngineLoop.RunFrame(1f / 30f);
            }

            Assert.True(aiUnit.IsActionsCompleted());
            Assert.Equal(settings.campRoomId, scene.game.GetRoomByUnit(aiUnit.unit).templateId);
            // Arrival is checked to within 0.1 room units of the target, with the position printed
            // if it fails.
            Assert.True((aiUnit.unit.pos - new Vector2(5f, 3f)).magnitude < 0.1f, aiUnit.unit.pos.ToString());
            EngineLoop.Reset();
        }

        [Fact]
        public void QueuedGuestsComeInOneATickBesideTheEntrance()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            AIDispatchCoreGame root = scene.ai.aiCoreGame;
            // The routing tree's first tick finds the entrance queue's slot; until then it is full.
            EngineLoop.RunFrame(1f / 30f);
            // Two guests wait in the queue; the loop below runs up to six frames until the routing
            // root holds a first guest.
            scene.ai.QueueGuest();
            scene.ai.QueueGuest();

            for (int i = 0; i < 6 && root.unitIds.Count == 0; i++)
            {
                EngineLoop.RunFrame(1f / 30f);
            }

            // One guest came in and one still waits, so a frame takes in a single guest; it starts
            // at x 0 on the entrance's row, while a guest created directly with state_close stands
            // on the entrance point itself.
            Assert.Equal(1, scene.ai.GetNumGuestsInQueue());
            Unit guest = scene.game.GetUnitByInstanceId(Assert.Single(root.unitIds));
            Assert.Equal(settings.cafeRoomId, scene.game.GetRoomByUnit(guest).templateId);
            Vector2 entrance = RoomData.GetRoomByTemplateId(settings.cafeRoomId).GetPlacementPosById(settings.cafeEntrancePlacementId);
            Assert.Equal(new Vector2(0f, entrance.y), guest.pos);
            Assert.Equal(entrance, scene.game.GetUnitByInstanceId(scene.ai.CreateNewGuest(state_close: true)).pos);
            // Four more frames take in the last queued guest: the root then holds three, the two
            // queued guests and the one created directly.
            for (int i = 0; i < 4; i++)
            {
                EngineLoop.RunFrame(1f / 30f);
            }
            Assert.Equal(0, scene.ai.GetNumGuestsInQueue());
            Assert.Equal(3, root.unitIds.Count);
            EngineLoop.Reset();
        }

        [Fact]
        public void AUnitBackFromASequenceOrAnAnyWhileTheNextIsFullIsHandedOnWhenItComesBackAgain()
        {
            CoreGameScene scene = StartCafe();
            AIUnit aiUnit = AddGuest(scene, CoreGameSettings.GetSettings().cafeRoomId);
            long id = aiUnit.unit.instanceId;
            // Sends one unit through a dispatcher three times. The first AcceptUnit hands it to
            // child; it is then taken out of child and put into next by hand, so the second
            // AcceptUnit, with next already holding it, keeps it back. With next emptied, the
            // third AcceptUnit hands it on: next then holds it, and neither child nor the
            // dispatcher does.
            void HandsOnOnTheNextReturn(AIDispatch dispatcher, AIDispatchIdle child, AIDispatchIdle next)
            {
                dispatcher.AcceptUnit(scene.ai.context, aiUnit);
                child.unitIds.Remove(id);
                // The next dispatcher already holds the unit, so it refuses it on its first return.
                next.unitIds.Add(id);
                dispatcher.AcceptUnit(scene.ai.context, aiUnit);
                next.unitIds.Remove(id);

                dispatcher.AcceptUnit(scene.ai.context, aiUnit);

                Assert.Contains(id, next.unitIds);
                Assert.Empty(child.unitIds);
                Assert.Empty(dispatcher.unitIds);
            }
            AIDispatchIdle first = new AIDispatchIdle("first");
            AIDispatchIdle afterSequence = new AIDispatchIdle("next");
            // A sequence takes its next dispatcher as the second argument and its children after
            // it; the unit is handed to the first child.
            HandsOnOnTheNextReturn(new AIDispatchSequence("sequence", afterSequence, first, new AIDispatchIdle("last")), first, afterSequence);
            AIDispatchIdle child = new AIDispatchIdle("child");
            AIDispatchIdle afterAny = new AIDispatchIdle("next");
            // The same three passes through an any-dispatcher with a single child.
            HandsOnOnTheNextReturn(new AIDispatchAny("any", afterAny, child), child, afterAny);
            EngineLoop.Reset();
        }

        [Fact]
        public void PerkTotalsByDropTypeFollowNewlyBuiltDecorsAndResourcesCount()
        {
            CoreGameScene scene = StartCafe();
            DecorSlot slot = scene.game.GetDecorSlot("CafeTable1DecorSlotData");
            // A test decor for the first table's slot with one perk: -0.1 of the
            // Cus_IncomeMulDecorCost type, for the cafe room.
            DecorData.Add(new DecorData("TestDiscountDecor", slot.templateId, true)
            {
                perks = { new LootData.Chest(SpecType.Cus_IncomeMulDecorCost, -0.1, "CafeRoomData") },
            });
            Assert.Equal(0.0, (double)scene.game.CountPerkValue(SpecType.Cus_IncomeMulDecorCost, "CafeRoomData"));

            // Building the decor makes its perk count: the cafe total becomes -0.1, compared to
            // six decimal places, and the bakery's stays 0, since the perk names only the cafe.
            slot.UnlockDecor("TestDiscountDecor");

            Assert.Equal(-0.1, (double)scene.game.CountPerkValue(SpecType.Cus_IncomeMulDecorCost, "CafeRoomData"), 6);
            Assert.Equal(0.0, (double)scene.game.CountPerkValue(SpecType.Cus_IncomeMulDecorCost, "BakeryRoomData"));
            long seen = -1;
            // The handler keeps the last new value reported.
            scene.game.ModelEventResourceUpdated += data => seen = data.newValue;
            // Adding 5 through one spec type and taking 5 through the other leaves the last
            // reported value at 0, so both reach the same count, and no resource is then listed as
            // owned.
            scene.game.ModifyResourceCount(SpecType.Acorn, 5);
            scene.game.ModifyResourceCount(SpecType.ACORNS, -5);
            Assert.Equal(0, seen);
            Assert.Empty(scene.game.GetResourceTypeOwned());
            // Removes the test decor template so no later test sees it.
            StartTests.RemoveTemplates(typeof(DecorData), "TestDiscountDecor");
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_02_GuestWithThreeUsesAndNoWanderRoomAlwaysLeaves()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            AIDispatchCoreGame routing = scene.ai.aiCoreGame;
            // Only the entrance queue is ticked (so it knows its slot and takes guests in): no wander room has seen its
            // room unlocked, so none accepts a guest and the wander weight is 0. Three facility uses make the use
            // weight 0 too, which leaves only the 24% exit weight.
            routing.aiDispatcherQueueToMain.OnUpdate10FPS(scene.ai.context, CoreGameAI.TICK_10FPS);
            // Twenty guests are routed, so a weighted choice would show if any weight but the
            // exit's were above zero; each must land in the exit dispatcher and be gone from the
            // routing root.
            for (int i = 0; i < 20; i++)
            {
                AIUnit aiUnit = AddGuest(scene, settings.cafeRoomId);
                // The eat step and three facility dispatchers are marked done on the unit before
                // it is routed.
                aiUnit.OnDispatcherDone(AIDispatchCoreGame.ID_EAT);
                aiUnit.OnDispatcherDone(AIDispatchCoreGame.ID_QUEUE_TO_CAFE_DESSERT);
                aiUnit.OnDispatcherDone(AIDispatchCoreGame.ID_QUEUE_TO_BAKERY_BOAT);
                aiUnit.OnDispatcherDone(AIDispatchCoreGame.ID_ANY_KIOSK);

                routing.AcceptUnit(scene.ai.context, aiUnit);

                Assert.Contains(aiUnit.unit.instanceId, routing.aiDispatcherExit.unitIds);
                Assert.DoesNotContain(aiUnit.unit.instanceId, routing.unitIds);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Exposes the buff's inherited InitSkillStats to the test.
        /// </summary>
        class SkillStatsBuff : Buff
        {
            public static int[] Stats(int startingValue, int delta) => InitSkillStats(startingValue, delta);
        }

        [Fact]
        public void TC_22_SkillStatsPerLevelAndAThrowingBuffDoesNotStopTheOthers()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            int maxUnitLvl = settings.maxUnitLvl;
            // maxUnitLvl is 4 only for this call and is put back at once, so the array has four
            // entries: starting at 10 and adding 5 per level gives 10, 15, 20 and 25.
            settings.maxUnitLvl = 4;
            int[] stats = SkillStatsBuff.Stats(10, 5);
            settings.maxUnitLvl = maxUnitLvl;
            Assert.Equal(new[] { 10, 15, 20, 25 }, stats);

            // Two greed guests: the first has no AI unit, so its buff throws; the second dances, and its countdown
            // still runs in the same tick.
            UnitData.Add(new UnitData("TestGreedGuestUnitData", 1f, false, "BuffGreed"));
            // This greed guest gets no AIUnit, which makes its buff throw during the update.
            Unit broken = scene.game.CreateUnit("TestGreedGuestUnitData");
            scene.game.GetRoomByTemplateId(settings.cafeRoomId).UnitEnterRoom(broken);
            AIUnit dancer = AddGuestOfTemplate(scene, "TestGreedGuestUnitData", settings.cafeRoomId);
            dancer.AddAiAction(new AIActionSpecialUnit());
            // A 10 s cooldown; one buff update of 1 s should leave 9.
            UnitStateGreedDance dance = new UnitStateGreedDance { cdSecLeft = 10f, originalCD = 10f };
            dancer.unit.SetUnitState(dance);
            // Console output is captured to find the logged error and restored in finally even if
            // the update throws.
            StringWriter log = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(log);
            try
            {
                SpecialUnitsBuffManager.OnBuffUpdate(scene.ai.context, 1f);
            }
            finally
            {
                Console.SetOut(stdout);
            }

            // The error was logged, not thrown, and the dancer's countdown still went from 10 to
            // 9, within 0.001.
            Assert.Contains("Buff BuffGreed has error", log.ToString());
            Assert.Equal(9f, dance.cdSecLeft, 3);
            StartTests.RemoveTemplates(typeof(UnitData), "TestGreedGuestUnitData");
            EngineLoop.Reset();
        }

        /// <summary>
        /// Like AddGuest, for any unit template.
        /// </summary>
        static AIUnit AddGuestOfTemplate(CoreGameScene scene, string templateId, string roomId)
        {
            Unit unit = scene.game.CreateUnit(templateId);
            scene.game.GetRoomByTemplateId(roomId).UnitEnterRoom(unit);
            AIUnit aiUnit = new AIUnit(unit);
            scene.ai.unitInstanceToAiUnit.Add(unit.instanceId, aiUnit);
            return aiUnit;
        }

        /// <summary>
        /// An event type for which no handler is registered.
        /// </summary>
        class UnhandledEventData : EventData
        {
        }

        [Fact]
        public void TC_78_ModelEventWithoutHandlerIsLoggedAndSkippedViewEventWithoutHandlerThrows()
        {
            CoreGameScene scene = StartCafe();
            StringWriter log = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(log);
            try
            {
                // The returned enumerator is stepped to its end at once, outside any coroutine.
                IEnumerator play = scene.view.modelEventViewHandlerManager.Play(scene.view, scene.game, new UnhandledEventData());
                while (play.MoveNext())
                {
                }
            }
            finally
            {
                Console.SetOut(stdout);
            }

            // The model-event path logs the missing handler and carries on; the view-event path
            // throws.
            Assert.Contains("Failed to find handler for: " + typeof(UnhandledEventData), log.ToString());
            Assert.ThrowsAny<Exception>(() => scene.view.OnViewEvent(new UnhandledEventData()));
            // A decor whose slot has no click handler (a table) takes no tap.
            SelectableObject table = scene.view.GetDecorSlotView("CafeTable1DecorSlotData").selectableObj;
            // A press and a release on the table; the test passes as long as neither throws.
            table.OnPointerDown();
            table.OnPointerUp();
            EngineLoop.Reset();
        }
    }
}
