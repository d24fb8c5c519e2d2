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

        public System.Action AcceptedCallback { get; set; }
        public System.Action RejectedCallback { get; set; }

        /// <summary>
        /// Without its prefab the dialog makes its own parts: the cost and the two texts.
        /// </summary>
        void Awake()
        {
            uiCost = uiCost ?? new UnityEngine.GameObject("Cost").AddComponent<UIChest>();
            uiCost.transform.SetParent(transform, false);
            flavorText = flavorText ?? new UnityEngine.GameObject("FlavorText").AddComponent<TextMeshProUGUI>();
            flavorText.transform.SetParent(transform, false);
            descText = descText ?? new UnityEngine.GameObject("DescText").AddComponent<TextMeshProUGUI>();
            descText.transform.SetParent(transform, false);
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
