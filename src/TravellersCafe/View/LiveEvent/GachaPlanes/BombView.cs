/*
 * Bomb flyer on top of FlyItemView. Initialize, OnUpdate, StartFlight and OnClick call the base
 * first and then BombViewController, so the controller works after the base on the same call. Path
 * setup, speed updates and destruction go to the controller alone. Each call passes this view, and
 * GameView where the controller needs it.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// A bomb flying along its curve in the plane fox's game.
    /// </summary>
    public class BombView : FlyItemView
    {
        public override void Initialize(CoreGameView gameView, int planeUid, short planeType, float speed, short hp)
        {
            base.Initialize(gameView, planeUid, planeType, speed, hp);
            BombViewController.OnInitialize(gameView, this, planeUid, planeType, speed, hp);
        }

        /// <summary>
        /// The base is not called here, so the controller's path setup fully replaces the base's.
        /// </summary>
        public override void InitializePath() => BombViewController.InitializePath(this);
        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            BombViewController.OnUpdate(GameView, this, deltaTime);
        }

        /// <summary>
        /// The positions of this move step and its time are handed to the controller, which alone
        /// decides the speed.
        /// </summary>
        public override void UpdateSpeed(Vector3 moveFrom, Vector3 moveTo, float deltaTime) => BombViewController.UpdateSpeed(this, moveFrom, moveTo, deltaTime);
        public override void StartFlight()
        {
            base.StartFlight();
            BombViewController.StartFlight(this);
        }

        public override void OnClick()
        {
            base.OnClick();
            BombViewController.OnClick(this);
        }

        /// <summary>
        /// The base is not called here either, so destruction handling is left entirely to the
        /// controller.
        /// </summary>
        public override void OnFlyItemDestroy() => BombViewController.OnFlyItemDestroy(this);
    }
}
