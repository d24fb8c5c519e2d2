using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A notice on the HUD (offer, live event, buff) with a countdown to EndTime; HudNotificationViewController holds its logic.
    /// </summary>
    public partial class HudNotificationView : MonoBehaviour
    {
        public UIGrayscale uiGrayscale;
        public GameObject lockIcon;
        public UITimer uiTimer;

        /// <summary>
        /// Who placed the notice (a buff's or event's id).
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Unix seconds, server time.
        /// </summary>
        public long EndTime { get; private set; }

        public event Action onButtonClick;

        /// <summary>
        /// Its Button's tap raises onButtonClick (a blank prefab's Button is made here).
        /// </summary>
        void Awake()
        {
            (GetComponent<Button>() ?? gameObject.AddComponent<Button>()).onClick.AddListener(() => onButtonClick?.Invoke());
        }

        public void Initialize(CoreGame game, CoreGameView gameView, string id, long endTime, bool isLocked)
        {
            Id = id;
            EndTime = endTime;
            SetIsLocked(game, gameView, isLocked);
            OnUpdateFourFPS(game, gameView);
        }

        public void OnUpdate(CoreGame game, CoreGameView gameView, float deltaTime) =>
            HudNotificationViewController.OnUpdate(game, gameView, this, deltaTime);

        public void OnUpdateFourFPS(CoreGame game, CoreGameView gameView) =>
            HudNotificationViewController.OnUpdateFourFPS(game, gameView, this);

        public void SetIsLocked(CoreGame game, CoreGameView gameView, bool isLocked) =>
            HudNotificationViewController.SetIsLocked(game, gameView, this, isLocked);
    }
}
