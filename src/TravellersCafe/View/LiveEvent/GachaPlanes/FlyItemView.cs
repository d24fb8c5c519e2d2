using System;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// Something flying along a curve in a special guest's tapping game (plane, ghost, bomb): its hit points, speed and place on the path; taps and the end of the flight are reported by id.
    /// </summary>
    public class FlyItemView : MonoBehaviour
    {
        public FlightCurve curve;
        public FlightCurveFollow curveFollow;
        public UIButton button;
        public CanvasGroup canvasGroup;
        public bool flipOnOppositeDir;
        public UIObjectPool hpBar;
        public Transform itemTrans;
        public Action<int> onClick;
        public Action<int> onFlightEnd;

        public short CurHp { get; set; }
        public float CurSpeed { get; set; }
        public float FlightPercent { get; set; }
        public bool IsFlying { get; set; }
        public short MaxHp { get; set; }
        public float PauseFlightUntil { get; set; }
        public short PlaneType { get; set; }
        public float Scale { get; set; }
        public float Speed { get; set; }
        public int Uid { get; set; }

        public CoreGameView GameView { get; protected set; }

        /// <summary>
        /// A blank prefab has no parts: they are made here, the curve with its two points, the item and its button
        /// carried by the curve's follower, and the hp bar's icons (each with its loss animation); the button's tap
        /// is the item's.
        /// </summary>
        void Awake()
        {
            if (curve == null)
            {
                BlankPrefabParts.Add(this);
                curve.points = new[] { new GameObject("Point0").transform, new GameObject("Point1").transform };
                Array.ForEach(curve.points, point => point.SetParent(curve.transform, false));
                curveFollow.curve = curve;
                itemTrans.SetParent(curveFollow.transform, false);
                button.transform.SetParent(itemTrans, false);
                button.gameObject.AddComponent<Button>();
                hpBar.prefab = new GameObject("HpIcon", typeof(CanvasGroup));
                hpBar.prefab.SetActive(false);
                hpBar.prefab.transform.SetParent(hpBar.transform, false);
                new GameObject("HpLoss", typeof(AnimSimple)).transform.SetParent(hpBar.prefab.transform, false);
            }
            button.onClick.AddListener(OnClick);
        }

        public virtual void Initialize(CoreGameView gameView, int uid, short planeType, float speed, short hp)
        {
            GameView = gameView;
            FlyItemViewController.OnInitialize(gameView, this, uid, planeType, speed, hp);
        }

        public void OnUpdate(CoreGameView gameView, float deltaTime) => OnUpdate(deltaTime);

        public virtual void OnUpdate(float deltaTime) => FlyItemViewController.OnUpdate(GameView, this, deltaTime);
        public virtual void OnClick() => FlyItemViewController.OnClick(this);
        public void OnHpChanged(short oldHp, short newHp) => FlyItemViewController.OnHpChanged(this, oldHp, newHp);
        public virtual void OnFlyItemDestroy() => FlyItemViewController.OnFlyItemDestroy(this);
        public virtual void StartFlight() => FlyItemViewController.StartFlight(this);

        /// <summary>
        /// Lays out the flight path; each kind of flying item has its own.
        /// </summary>
        public virtual void InitializePath()
        {
        }

        /// <summary>
        /// Sets the speed for this step of the flight; plain items keep Speed.
        /// </summary>
        public virtual void UpdateSpeed(Vector3 moveFrom, Vector3 moveTo, float deltaTime)
        {
            CurSpeed = Speed;
        }
    }
}
