using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.Spooky
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class GhostView : MonoBehaviour
    {
        public float speedMult;
        public GameObject vfxTrail;

        public float CurSpeed { get; set; }
        public float Speed { get; set; }

        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGameView gameView, int planeUid, short planeType, float speed, short hp)
        {
            GameView = gameView;
            GhostViewController.OnInitialize(gameView, this, planeUid, planeType, speed, hp);
        }

        public void InitializePath() => GhostViewController.InitializePath(this);
        public void OnUpdate(float deltaTime) => GhostViewController.OnUpdate(GameView, this, deltaTime);
        public void UpdateSpeed(Vector3 moveFrom, Vector3 moveTo, float deltaTime) => GhostViewController.UpdateSpeed(this, moveFrom, moveTo, deltaTime);
        public void StartFlight() => GhostViewController.StartFlight(this);
        public void OnClick() => GhostViewController.OnClick(this);
        public void OnFlyItemDestroy() => GhostViewController.OnFlyItemDestroy(this);
    }
}
