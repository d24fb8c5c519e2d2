using System.Collections.Generic;
using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// The plane fox's game: planes fly across the screen for the set time and each tap on one scores.
    /// </summary>
    public class SpecialGuestPlaneFoxOverlay : UIOverlay
    {
        /// <summary>
        /// The pools of one plane type: its looks and the effect of a tap on it.
        /// </summary>
        [System.Serializable]
        public class PlanePool
        {
            public UIObjectPool[] pools = new UIObjectPool[0];
            public UIObjectPool vfxTapPool;
            public UIObjectPool vfxDestroyPool;
        }

        public PlanePool[] planePools = new PlanePool[0];
        public bool sortLayersByY;

        public Animation finalCountDownAnim;
        public TMP_Text finalCountDownText;
        public Action<int> onGameDone;
        public Animation scoreAnim;
        public UITextInt scoreText;
        public UITimer timer;

        public float GameTimeLeft { get; set; }
        public bool IsPaused { get; set; }
        public int NextSpawnIndex { get; set; }
        public Dictionary<int, FlyItemView> PlaneViews { get; set; }
        public int Score { get; set; }
        public UnitStatePlaneFoxGame UnitState { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// A blank prefab has no parts: the countdowns and the score are made here, as the prefab's children.
        /// </summary>
        void Awake()
        {
            timer ??= AddPart<UITimer>("Timer");
            scoreText ??= AddPart<UITextInt>("ScoreText");
            scoreAnim ??= scoreText.gameObject.AddComponent<Animation>();
            finalCountDownText ??= AddPart<TextMeshProUGUI>("FinalCountDownText");
            finalCountDownAnim ??= finalCountDownText.gameObject.AddComponent<Animation>();
        }

        T AddPart<T>(string partName) where T : Component
        {
            T part = new GameObject(partName).AddComponent<T>();
            part.transform.SetParent(transform, false);
            return part;
        }

        public void Initialize(CoreGame game, CoreGameView gameView, UnitStatePlaneFoxGame unitState)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestPlaneFoxOverlayController.OnInitialize(game, gameView, this, unitState);
        }

        public override void OnOpen() => SpecialGuestPlaneFoxOverlayController.OnOpen(Game, GameView, this);
    }
}
