using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The HUD's build/upgrade button and its alert badge. The HUD rechecks the badge once
    /// NextAlertUpdateTime runs out; DelayUpdateCount counts the resource changes that pushed that
    /// check back.
    /// </summary>
    public class UpgradeButtonView : MonoBehaviour
    {
        public UIButton button;
        public UIAnchor anchorAlert;

        public float NextAlertUpdateTime { get; set; }
        public int DelayUpdateCount { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGameView gameView, CoreGame game)
        {
            GameView = gameView;
            Game = game;
            NextAlertUpdateTime = 0f;
            DelayUpdateCount = 0;
            button.onClick.AddListener(() => gameView.OnViewEvent(EventDataPool.instance.GetViewEventDecorUpgradeButtonClickedData()));
        }
    }
}
