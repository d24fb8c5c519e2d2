/*
 * Settings overlay. Awake wires each toggle's value change and each button's click once.
 * Initialize stores the concrete GardenGame and GardenGameView. Every handler then forwards to
 * UISettingsViewExt with those, so a click that lands before Initialize passes null for both.
 */
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The settings panel: player id, audio and vibration toggles, version and links (UISettingsViewExt).
    /// </summary>
    public class UISettingsView : UIOverlay
    {
        public GameObject playerIdPanel;
        public TMP_Text playerIdText;
        public Toggle toggleMusic;
        public Toggle toggleSfx;
        public Toggle toggleVibrate;
        public TMP_Text versionText;

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Writes text to the system clipboard through Unity's GUIUtility.systemCopyBuffer; it is
        /// static, so callers need no instance.
        /// </summary>
        public static void GUIUtilityCopyClipboard(string text) => GUIUtility.systemCopyBuffer = text;

        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the toggles running their changes and the
        /// player id, Reddit, language, support and legal buttons their clicks.
        /// </summary>
        void Awake()
        {
            // The music toggle is reached through the value BlankPrefabParts.Add(this) returns,
            // while the sfx and vibrate toggles come from this view's own fields. Because
            // listeners are added here and not in Initialize, calling Initialize again does not
            // add them twice.
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).toggleMusic.onValueChanged.AddListener(OnToggleMusicValueChanged);
            toggleSfx.onValueChanged.AddListener(OnToggleSfxValueChanged);
            toggleVibrate.onValueChanged.AddListener(OnToggleVibrationChanged);
            // Each string is the part name handed to GardenView.Part together with this transform,
            // one per button.
            GardenView.Part<Button>(transform, "PlayerIdButton").onClick.AddListener(OnPlayerIdButtonClick);
            GardenView.Part<Button>(transform, "RedditButton").onClick.AddListener(OnRedditButtonClick);
            GardenView.Part<Button>(transform, "LanguageButton").onClick.AddListener(OnLanguageButtonClick);
            GardenView.Part<Button>(transform, "SupportButton").onClick.AddListener(OnSupportButtonClick);
            GardenView.Part<Button>(transform, "LegalButton").onClick.AddListener(OnLegalButtonClick);
        }

        /// <summary>
        /// Stores the game and view that every handler below passes on, then lets the Ext class
        /// fill the panel.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UISettingsViewExt.Initialize(game, gameView, this);
        }

        public void OnPlayerIdButtonClick() => UISettingsViewExt.OnPlayerIdButtonClick(game, gameView, this);

        /// <summary>
        /// Toggle handlers receive the toggle's new state as isOn and pass it through unchanged.
        /// </summary>
        public void OnToggleMusicValueChanged(bool isOn) => UISettingsViewExt.OnToggleMusicValueChanged(game, gameView, this, isOn);

        public void OnToggleSfxValueChanged(bool isOn) => UISettingsViewExt.OnToggleSfxValueChanged(game, gameView, this, isOn);

        public void OnToggleVibrationChanged(bool isOn) => UISettingsViewExt.OnToggleVibrationChanged(game, gameView, this, isOn);

        public void OnRedditButtonClick() => UISettingsViewExt.OnRedditButtonClick(game, gameView, this);

        public void OnLanguageButtonClick() => UISettingsViewExt.OnLanguageButtonClick(game, gameView, this);

        public void OnSupportButtonClick() => UISettingsViewExt.OnSupportButtonClick(game, gameView, this);

        public void OnLegalButtonClick() => UISettingsViewExt.OnLegalButtonClick(game, gameView, this);
    }
}
