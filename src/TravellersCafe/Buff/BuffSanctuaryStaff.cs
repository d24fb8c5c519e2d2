/*
 * Base for sanctuary staff buffs. After the parent update, it runs the sanctuary-room mover each
 * tick when a wander placement was given. By default it returns that placement as the working
 * point, with no facing and short random idles.
 */
using Random = UnityEngine.Random;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Buff
{
    using UnityEngine;

    public class BuffSanctuaryStaff : BuffSanctuary
    {
        private static Vector3[] interpolateChances =
        {
            new Vector3(10.0f, 0.5f, 1.7f),
            new Vector3(15.0f, 5.0f, 2.7f),
            new Vector3(20.0f, 9.0f, 4.0f),
            new Vector3(25.0f, 15.0f, 4.6f),
            new Vector3(30.0f, 18.0f, 7.1f)
        };

        /// <summary>
        /// Set once by the constructor and returned by GetMoverWorkingWanderPoint unless a subclass
        /// overrides that method.
        /// </summary>
        private string wanderPointPlacement;

        public BuffSanctuaryStaff(string wanderPointPlacement)
        {
            this.wanderPointPlacement = wanderPointPlacement;
        }

        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            base.OnBuffUpdate(context, unitInstanceId, deltaTime);

            var game = context.game;
            var unit = game.GetUnitByInstanceId(unitInstanceId);
            var aiUnit = context.ai.GetAIUnit(unitInstanceId);
            //if the wander point placement is set to null, this do not move around
            if (wanderPointPlacement != null)
            {
                OnBuffUpdateMover(CoreGameSettings.GetSettings().sanctuaryRoomId, context, deltaTime, unit, aiUnit, true);
            }
        }

        protected override string GetMoverWorkingWanderPoint(GameLogicContext context)
        {
            return wanderPointPlacement;
        }

        protected override bool IsMoverWorkingFaceWanderPoint(GameLogicContext context, string wanderPlacementId)
        {
            return false;
        }

        /// <summary>
        /// Uses UnityEngine.Random through the alias above, not context.game.Random: 4–8 seconds
        /// working, 4–6 resting.
        /// </summary>
        protected override float GetMoverWorkIdleSec(GameLogicContext context)
        {
            return Random.Range(4f, 8f);
        }

        protected override float GetMoverRestIdleSec(GameLogicContext context)
        {
            return Random.Range(4f, 6f);
        }
    }
}
