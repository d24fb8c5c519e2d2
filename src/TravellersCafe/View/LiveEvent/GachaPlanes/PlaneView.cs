using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class PlaneView : MonoBehaviour
    {
        public float speedMult;

        public float CurSpeed { get; set; }
        public float Speed { get; set; }

        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGameView gameView, int planeUid, short planeType, float speed, short hp)
        {
            GameView = gameView;
            PlaneViewController.OnInitialize(gameView, this, planeUid, planeType, speed, hp);
        }

        public void InitializePath() => PlaneViewController.InitializePath(this);
        public void OnUpdate(float deltaTime) => PlaneViewController.OnUpdate(GameView, this, deltaTime);
        public void UpdateSpeed(Vector3 moveFrom, Vector3 moveTo, float deltaTime) => PlaneViewController.UpdateSpeed(this, moveFrom, moveTo, deltaTime);
        public void StartFlight() => PlaneViewController.StartFlight(this);
        public void OnClick() => PlaneViewController.OnClick(this);
        public void OnFlyItemDestroy() => PlaneViewController.OnFlyItemDestroy(this);
    }
}
