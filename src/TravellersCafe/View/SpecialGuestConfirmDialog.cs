using Miraren.UI;
using TMPro;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Asks whether to play a special guest's game (for its cost, e.g. an ad): accepting or rejecting closes
    /// it and calls the matching callback.
    /// </summary>
    public class SpecialGuestConfirmDialog : UIOverlay
    {
        public UIChest uiCost;
        public TMP_Text flavorText;
        public TMP_Text descText;
        public UIButton acceptButton;
        public UIButton rejectButton;

        public System.Action AcceptedCallback { get; set; }
        public System.Action RejectedCallback { get; set; }

        /// <summary>
        /// Without its prefab the dialog makes its own parts: the cost (the dialog's own chest view), the two texts and
        /// the accept and reject buttons (each runs its click), and hides its close button: the dialog ends by its answer
        /// (a close alone left the guest's locks taken for good).
        /// </summary>
        protected virtual void Awake()
        {
            if (acceptButton == null)
            {
                JoinCloseButton();
                CloseButton.gameObject.SetActive(false);
            }
            uiCost = uiCost ?? gameObject.AddComponent<UIChest>();
            flavorText = flavorText ?? new UnityEngine.GameObject("FlavorText").AddComponent<TextMeshProUGUI>();
            flavorText.transform.SetParent(transform, false);
            descText = descText ?? new UnityEngine.GameObject("DescText").AddComponent<TextMeshProUGUI>();
            descText.transform.SetParent(transform, false);
            BlankPrefabParts.Add(this);
            acceptButton.onClick.AddListener(OnAcceptButtonClick);
            rejectButton.onClick.AddListener(OnRejectButtonClick);
        }

        public void OnAcceptButtonClick()
        {
            Close();
            AcceptedCallback?.Invoke();
        }

        public void OnRejectButtonClick()
        {
            Close();
            RejectedCallback?.Invoke();
        }
    }
}
