using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class FlyItemView : MonoBehaviour
    {
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGameView gameView, int uid, short planeType, float speed, short hp)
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
