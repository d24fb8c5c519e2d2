/*
 * Runs the dialog for changing the player's display name. Awake builds any input field, text or
 * confirm button the prefab left unassigned, and wires the field and button it creates to their
 * handlers. Initialize stores the game and view and listens for name changes until OnClose stops
 * listening. Typing, confirming and name-change events forward to UINameChangeDialogExt.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The dialog where the player types a new display name (UINameChangeDialogExt).
    /// </summary>
    public partial class UINameChangeDialog : UIOverlay
    {
        public TMP_InputField inputField;
        public TMP_Text creditsText;
        public TMP_Text warningText;
        public UIButton confirmButton;
        public Color hasCreditColor = Color.white;
        public Color noCreditColor = Color.red;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Makes the parts its prefab would hold and does not (the input field running its changes, the
        /// confirm button its click).
        /// </summary>
        void Awake()
        {
            if (inputField == null)
            {
                inputField = Part<TMP_InputField>("InputField");
                // The listener is only added to a field created here. A field assigned in the
                // prefab gets no listener from this code.
                inputField.onValueChanged.AddListener(OnInputChanged);
            }
            creditsText = creditsText != null ? creditsText : Part<TextMeshProUGUI>("CreditsText");
            warningText = warningText != null ? warningText : Part<TextMeshProUGUI>("WarningText");
            if (confirmButton == null)
            {
                // Creates a new GameObject with a Unity Button, adds UIButton to that same object,
                // and keeps the UIButton.
                confirmButton = Part<UnityEngine.UI.Button>("ConfirmButton").gameObject.AddComponent<UIButton>();
                confirmButton.onClick.AddListener(OnConfirmButtonClick);
            }
        }

        T Part<T>(string partName) where T : Component
        {
            // Each call makes a fresh child, so two calls with one name give two children with
            // that name.
            GameObject part = new GameObject(partName);
            // Passing false keeps the new object's local position, rotation and scale instead of
            // adjusting them to preserve its world placement.
            part.transform.SetParent(transform, false);
            return part.AddComponent<T>();
        }

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ((GardenGame)game).ModelEventNameChanged += OnModelEventNameChanged;
            // Called after the handler is added, so a name change raised during setup already
            // reaches OnModelEventNameChanged.
            UINameChangeDialogExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Closed, the dialog no longer hears the name changes.
        /// </summary>
        public override void OnClose() => ((GardenGame)game).ModelEventNameChanged -= OnModelEventNameChanged;

        /// <summary>
        /// Only the field that Awake creates is wired to this method in this class.
        /// </summary>
        public void OnInputChanged(string input) => UINameChangeDialogExt.OnInputChanged(game, gameView, this, input);

        public void OnConfirmButtonClick() => UINameChangeDialogExt.OnConfirmButtonClick(game, gameView, this);

        public void OnModelEventNameChanged(ModelEventNameChangedData eventData) => UINameChangeDialogExt.OnModelEventNameChanged(game, gameView, this, eventData);
    }
}
