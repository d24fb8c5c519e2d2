using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The cafe's AI controller: it owns an AIUnit per unit it drives, runs their actions every frame and the
    /// routing tree (aiCoreGame) ten times a second, and brings new guests in.
    /// </summary>
    public partial class CoreGameAI
    {
        public const float TICK_10FPS = 0.1f;
        public const float TICK_4FPS = 0.25f;

        public Dictionary<long, AIUnit> unitInstanceToAiUnit = new Dictionary<long, AIUnit>();
        public AIDispatchCoreGame aiCoreGame;
        public AIActionManager actionManager;
        public List<CoreGameAISubController> subControllers = new List<CoreGameAISubController>();
        public TutorialAI tutorialAI = new TutorialAI();
        public GameLogicContext context { get; private set; }

        float next10FPSAt;
        readonly List<string> pauseLocks = new List<string>();
        int numGuestsInQueue;
        float next4FPSAt;

        public CoreGameAI(CoreGame game, CoreGameView view, AIActionManager actionManager)
        {
            context = new GameLogicContext(game, view, this);
            this.actionManager = actionManager;
        }

        public AIUnit GetAIUnit(long unitInstanceId)
        {
            unitInstanceToAiUnit.TryGetValue(unitInstanceId, out AIUnit aiUnit);
            return aiUnit;
        }

        /// <summary>
        /// Makes a guest of the template (for null, the guest manager picks the next guest), lets it enter the room (the cafe for
        /// null) at placementId (the cafe entrance for null) and hands it to the routing tree; dispatcherId, if
        /// given, is where the tree sends it. A guest that is not state_close starts at the room's side edge
        /// nearest that placement and walks in. Returns the new unit's instance id.
        /// </summary>
        public long CreateNewGuest(string unitTemplateId = null, string dispatcherId = null, string roomId = null, string placementId = null, bool state_close = false)
        {
            CoreGame game = context.game;
            if (unitTemplateId == null)
            {
                unitTemplateId = GuestManagerAIController.PickNextGuest(context, true);
            }
            Unit unit = game.CreateUnit(unitTemplateId);
            unit.defaultAIDispatcherId = dispatcherId;
            Room room = game.GetRoomByTemplateId(roomId ?? CoreGameSettings.GetSettings().cafeRoomId);
            room.UnitEnterRoom(unit, placementId ?? CoreGameSettings.GetSettings().cafeEntrancePlacementId);
            if (!state_close)
            {
                float width = RoomData.GetRoomByTemplateId(room.templateId).size.x;
                unit.UpdatePos(new UnityEngine.Vector2(UnityEngine.Mathf.RoundToInt(unit.pos.x / width) * width, unit.pos.y));
            }
            AIUnit aiUnit = new AIUnit(unit);
            unitInstanceToAiUnit.Add(unit.instanceId, aiUnit);
            AIDispatch ownDispatcher = GetOwnDispatcher(dispatcherId);
            if (ownDispatcher != null)
            {
                unit.defaultAIDispatcherId = null;
                ownDispatcher.AcceptUnit(context, aiUnit);
            }
            else
            {
                aiCoreGame.AcceptUnit(context, aiUnit);
            }
            return unit.instanceId;
        }

        /// <summary>
        /// Asks for one more guest: it comes in as soon as the routing tree has room for it.
        /// </summary>
        public void QueueGuest()
        {
            numGuestsInQueue++;
        }

        /// <summary>
        /// Guests asked for that have not come in yet.
        /// </summary>
        public int GetNumGuestsInQueue()
        {
            return numGuestsInQueue;
        }

        /// <summary>
        /// Lets one queued guest in when the routing tree is not full.
        /// </summary>
        void LetQueuedGuestIn()
        {
            if (numGuestsInQueue > 0 && aiCoreGame != null && !aiCoreGame.IsMaxCapacity(context))
            {
                numGuestsInQueue--;
                CreateNewGuest();
            }
        }

        /// <summary>
        /// Drops the AI units whose unit left the game, runs every unit's current action, and ticks the routing
        /// tree each 0.1 s of game time, letting a queued guest in first; the unit buffs tick with the units. While a
        /// pause lock is held (a story or tutorial scene plays) units, buffs and the tree wait and only the
        /// sub-controllers run.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            List<long> gone = null;
            foreach (var pair in unitInstanceToAiUnit)
            {
                if (context.game.GetUnitByInstanceId(pair.Key) == null)
                {
                    (gone ??= new List<long>()).Add(pair.Key);
                }
            }
            gone?.ForEach(id => unitInstanceToAiUnit.Remove(id));
            if (pauseLocks.Count == 0)
            {
                foreach (AIUnit aiUnit in new List<AIUnit>(unitInstanceToAiUnit.Values))
                {
                    aiUnit.OnUpdate(context, actionManager, deltaTime);
                }
                Buff.SpecialUnitsBuffManager.OnBuffUpdate(context, deltaTime);
                next10FPSAt -= deltaTime;
                if (next10FPSAt <= 0)
                {
                    next10FPSAt += TICK_10FPS;
                    LetQueuedGuestIn();
                    UpdateGuestsOnceASecond();
                    aiCoreGame?.OnUpdate10FPS(context, TICK_10FPS);
                    aiStaff.OnUpdate10FPS(context, TICK_10FPS);
                    aiPets.OnUpdate10FPS(context, TICK_10FPS);
                    aiFairy.OnUpdate10FPS(context, TICK_10FPS);
                    aiSpecialUnits.OnUpdate10FPS(context, TICK_10FPS);
                    CoreGameAIExtension.Update10FPS(context, TICK_10FPS);
                    CoreGameAIExtension.Update10FPSGuidedTask(context);
                }
            }
            foreach (CoreGameAISubController subController in subControllers)
            {
                subController.OnUpdate(deltaTime);
            }
            next4FPSAt -= deltaTime;
            if (next4FPSAt <= 0)
            {
                next4FPSAt += TICK_4FPS;
                subControllers.ForEach(subController => subController.OnUpdateFourFPS());
            }
        }

        /// <summary>
        /// Pauses the units and the routing tree until the same id is released.
        /// </summary>
        public void IncPauseLock(string lockId)
        {
            pauseLocks.Add(lockId);
        }

        public void DecPauseLock(string lockId)
        {
            pauseLocks.Remove(lockId);
        }

        public void AddSubController(CoreGameAISubController subController)
        {
            subController.context = context;
            subControllers.Add(subController);
        }

        public void OnApplicationPause(bool isPaused)
        {
            subControllers.ForEach(subController => subController.OnApplicationPause(isPaused));
        }

        public T GetSubController<T>() where T : CoreGameAISubController
        {
            return subControllers.Find(subController => subController is T) as T;
        }
    }
}
