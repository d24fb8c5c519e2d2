using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The California privacy (CCPA) opt-out dialog (CCPADialogExt).
    /// </summary>
    public class CCPADialog : UIOverlay
    {
        public UIToggle optInOutToggle;

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Makes the toggle and the confirm button (its click confirms) its prefab would hold and does not.
        /// </summary>
        void Awake()
        {
            if (optInOutToggle == null)
            {
                optInOutToggle = new GameObject("OptInOutToggle").AddComponent<UIToggle>();
                optInOutToggle.transform.SetParent(transform, false);
                optInOutToggle.text = optInOutToggle.gameObject.AddComponent<TextMeshProUGUI>();
                GardenView.Part<UnityEngine.UI.Button>(transform, "ConfirmButton").onClick.AddListener(OnConfirmButtonClick);
            }
            optInOutToggle.onValueChanged += OnToggleValueChanged;
        }

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            CCPADialogExt.Initialize(game, gameView, this);
        }

        public void OnToggleValueChanged(bool isOn) => CCPADialogExt.OnToggleValueChanged(game, gameView, this, isOn);

        public void OnConfirmButtonClick() => CCPADialogExt.OnConfirmButtonClick(game, gameView, this);
    }
}
