/*
 * Plane flyer on top of FlyItemView. Initialize, OnUpdate, StartFlight and OnClick call the base
 * first and then PlaneViewController. Path setup, speed updates and destruction are replaced
 * entirely by the controller. The only state of its own is speedMult, which the controller can
 * reach through the view passed to it.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// A plane flying along its curve in the plane fox's game, speeding up and slowing down.
    /// </summary>
    public class PlaneView : FlyItemView
    {
        /// <summary>
        /// A public serialized field, so its value can come from the prefab or be set at run time.
        /// </summary>
        public float speedMult;

        public override void Initialize(CoreGameView gameView, int planeUid, short planeType, float speed, short hp)
        {
            base.Initialize(gameView, planeUid, planeType, speed, hp);
            PlaneViewController.OnInitialize(gameView, this, planeUid, planeType, speed, hp);
        }

        public override void InitializePath() => PlaneViewController.InitializePath(this);
        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            PlaneViewController.OnUpdate(GameView, this, deltaTime);
        }

        /// <summary>
        /// The base is not called here. The controller gets the start and end of this step and the
        /// elapsed time, and it alone sets the speed.
        /// </summary>
        public override void UpdateSpeed(Vector3 moveFrom, Vector3 moveTo, float deltaTime) => PlaneViewController.UpdateSpeed(this, moveFrom, moveTo, deltaTime);
        public override void StartFlight()
        {
            base.StartFlight();
            PlaneViewController.StartFlight(this);
        }

        public override void OnClick()
        {
            base.OnClick();
            PlaneViewController.OnClick(this);
        }

        public override void OnFlyItemDestroy() => PlaneViewController.OnFlyItemDestroy(this);
    }
}
