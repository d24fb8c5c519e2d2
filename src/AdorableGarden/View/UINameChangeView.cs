using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The settings row with the player's name and its edit button (UINameChangeViewExt).
    /// </summary>
    public class UINameChangeView : MonoBehaviour
    {
        public TMP_Text nameText;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Makes the name text and the edit button (its click edits) its prefab would hold and does not.
        /// </summary>
        void Awake()
        {
            if (nameText == null)
            {
                nameText = new GameObject("NameText").AddComponent<TextMeshProUGUI>();
                nameText.transform.SetParent(transform, false);
                GardenView.Part<UnityEngine.UI.Button>(transform, "EditButton").onClick.AddListener(OnEditButtonClick);
            }
        }

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UINameChangeViewExt.Initialize(game, gameView, this);
        }

        public void OnEditButtonClick() => UINameChangeViewExt.OnEditButtonClick(game, gameView, this);

        public void OnModelEventNameChanged(ModelEventNameChangedData eventData) => UINameChangeViewExt.OnModelEventNameChanged(game, gameView, this, eventData);
    }
}
