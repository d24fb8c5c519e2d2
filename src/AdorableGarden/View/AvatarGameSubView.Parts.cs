using TMPro;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class AvatarGameSubView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child (the option pools make blank options), the confirm
        /// button with its label, and the confirm and random buttons with their entry animations; the two avatars'
        /// buttons pick the one to edit, and the confirm, random and back buttons' clicks reach their handlers.
        /// </summary>
        void Awake()
        {
            if (confirmButton == null)
            {
                BlankPrefabParts.Add(this);
                confirmButton.buttonText = GardenView.Part<TextMeshProUGUI>(confirmButton.transform, "ButtonText");
                confirmButton.gameObject.AddComponent<AnimSimple>();
                randomButton.gameObject.AddComponent<AnimSimple>();
                GardenView.Part<Button>(transform, "SelectYouButton").onClick.AddListener(OnSelectYouButtonClick);
                GardenView.Part<Button>(transform, "SelectPartnerButton").onClick.AddListener(OnSelectPartnerButtonClick);
                confirmButton.onClick.AddListener(OnConfirmButtonClick);
                randomButton.onClick.AddListener(OnRandomButtonClick);
                backButton.onClick.AddListener(OnBackButtonClick);
            }
        }
    }
}
