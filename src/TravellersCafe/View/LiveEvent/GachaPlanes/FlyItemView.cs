using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class FlyItemView : MonoBehaviour
    {
        public UIButton button;
        public CanvasGroup canvasGroup;
        public bool flipOnOppositeDir;
        public UIObjectPool hpBar;
        public Transform itemTrans;
        public Action<int> onClick;
        public Action<int> onFlightEnd;

        public int CurHp { get; set; }
        public float CurSpeed { get; set; }
        public float FlightPercent { get; set; }
        public bool IsFlying { get; set; }
        public int MaxHp { get; set; }
        public float PauseFlightUntil { get; set; }
        public int PlaneType { get; set; }
        public float Scale { get; set; }
        public float Speed { get; set; }
        public string Uid { get; set; }

        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGameView gameView, int uid, short planeType, float speed, short hp)
        {
            GameView = gameView;
            FlyItemViewController.OnInitialize(gameView, this, uid, planeType, speed, hp);
        }

        public void OnUpdate(float deltaTime) => FlyItemViewController.OnUpdate(GameView, this, deltaTime);
        public void OnClick() => FlyItemViewController.OnClick(this);
        public void OnHpChanged(short oldHp, short newHp) => FlyItemViewController.OnHpChanged(this, oldHp, newHp);
        public void OnFlyItemDestroy() => FlyItemViewController.OnFlyItemDestroy(this);
        public void StartFlight() => FlyItemViewController.StartFlight(this);
    }
}
