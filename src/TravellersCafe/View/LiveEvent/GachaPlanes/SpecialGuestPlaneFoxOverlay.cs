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
        /// A blank prefab has no parts: the countdowns, the score and a pool for each plane type (0 the bombs, then
        /// the planes; each copies a blank flying item) are made here, as the prefab's children, and its close button is
        /// hidden (the game ends when its time is up; a close would leave the cafe paused).
        /// </summary>
        void Awake()
        {
            timer ??= AddPart<UITimer>("Timer");
            scoreText ??= AddPart<UITextInt>("ScoreText");
            scoreAnim ??= scoreText.gameObject.AddComponent<Animation>();
            finalCountDownText ??= AddPart<TextMeshProUGUI>("FinalCountDownText");
            finalCountDownAnim ??= finalCountDownText.gameObject.AddComponent<Animation>();
            if (planePools.Length == 0)
            {
                JoinCloseButton();
                CloseButton.gameObject.SetActive(false);
                planePools = new PlanePool[4];
                for (int planeType = 0; planeType < planePools.Length; planeType++)
                {
                    UIObjectPool pool = AddPart<UIObjectPool>("PlanePool" + planeType);
                    pool.prefab = new GameObject("FlyItem" + planeType);
                    pool.prefab.SetActive(false);
                    pool.prefab.AddComponent(planeType == 0 ? typeof(BombView) : typeof(PlaneView));
                    pool.prefab.transform.SetParent(pool.transform, false);
                    planePools[planeType] = new PlanePool { pools = new[] { pool } };
                }
            }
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
