using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class BombView : MonoBehaviour
    {
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGameView gameView, int planeUid, short planeType, float speed, short hp)
        {
            GameView = gameView;
            BombViewController.OnInitialize(gameView, this, planeUid, planeType, speed, hp);
        }

        public void InitializePath() => BombViewController.InitializePath(this);
        public void OnUpdate(float deltaTime) => BombViewController.OnUpdate(GameView, this, deltaTime);
        public void UpdateSpeed(Vector3 moveFrom, Vector3 moveTo, float deltaTime) => BombViewController.UpdateSpeed(this, moveFrom, moveTo, deltaTime);
        public void StartFlight() => BombViewController.StartFlight(this);
        public void OnClick() => BombViewController.OnClick(this);
        public void OnFlyItemDestroy() => BombViewController.OnFlyItemDestroy(this);
    }
}
