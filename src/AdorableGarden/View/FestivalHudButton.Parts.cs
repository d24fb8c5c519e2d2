using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class FestivalHudButton
    {
        /// <summary>
        /// A blank prefab has no parts: the button (its click opens the festival screen), the alert
        /// animator, the alert, icon and new anchors and the timer text are made here.
        /// </summary>
        void Awake()
        {
            if (button == null)
            {
                button = GardenView.Part<Button>(transform, "Button");
                button.onClick.AddListener(OnButtonClick);
            }
            alertAnim = alertAnim != null ? alertAnim : GardenView.Part<Animator>(transform, "AlertAnim");
            anchorAlert = anchorAlert != null ? anchorAlert : GardenView.Part<UIAnchor>(transform, "AnchorAlert");
            anchorIcon = anchorIcon != null ? anchorIcon : GardenView.Part<UIAnchor>(transform, "AnchorIcon");
            anchorNew = anchorNew != null ? anchorNew : GardenView.Part<UIAnchor>(transform, "AnchorNew");
            timerText = timerText != null ? timerText : GardenView.Part<TextMeshProUGUI>(transform, "TimerText");
        }
    }

    public partial class StoreOfferHudButton
    {
        /// <summary>
        /// A blank prefab has no parts: the button (its click opens the offer), the icon anchor and
        /// the timer text are made here.
        /// </summary>
        void Awake()
        {
            if (GetComponentInChildren<Button>(true) == null)
            {
                GardenView.Part<Button>(transform, "Button").onClick.AddListener(OnButtonClick);
            }
            anchorIcon = anchorIcon != null ? anchorIcon : GardenView.Part<UIAnchor>(transform, "AnchorIcon");
            timerText = timerText != null ? timerText : GardenView.Part<TextMeshProUGUI>(transform, "TimerText");
        }
    }
}
