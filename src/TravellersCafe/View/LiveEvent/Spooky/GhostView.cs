/*
 * Ghost flyer of the spooky game, built on FlyItemView from the plane game's namespace.
 * Initialize, OnUpdate, StartFlight and OnClick call the base first and then GhostViewController.
 * Path setup, speed updates and destruction are replaced entirely by the controller. The view's
 * own state is a speed multiplier and a trail object, which the controller can reach through the
 * view.
 */
using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.Spooky
{
    /// <summary>
    /// A ghost flying along its curve in the spooky game.
    /// </summary>
    public class GhostView : FlyItemView
    {
        public float speedMult;
        /// <summary>
        /// A prefab-assigned object. This class never touches it itself.
        /// </summary>
        public GameObject vfxTrail;

        public override void Initialize(CoreGameView gameView, int planeUid, short planeType, float speed, short hp)
        {
            base.Initialize(gameView, planeUid, planeType, speed, hp);
            GhostViewController.OnInitialize(gameView, this, planeUid, planeType, speed, hp);
        }

        public override void InitializePath() => GhostViewController.InitializePath(this);
        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            GhostViewController.OnUpdate(GameView, this, deltaTime);
        }

        /// <summary>
        /// The base is not called. The controller gets this step's start and end and the elapsed
        /// time and alone sets the speed.
        /// </summary>
        public override void UpdateSpeed(Vector3 moveFrom, Vector3 moveTo, float deltaTime) => GhostViewController.UpdateSpeed(this, moveFrom, moveTo, deltaTime);
        public override void StartFlight()
        {
            base.StartFlight();
            GhostViewController.StartFlight(this);
        }

        public override void OnClick()
        {
            base.OnClick();
            GhostViewController.OnClick(this);
        }

        public override void OnFlyItemDestroy() => GhostViewController.OnFlyItemDestroy(this);
    }
}
