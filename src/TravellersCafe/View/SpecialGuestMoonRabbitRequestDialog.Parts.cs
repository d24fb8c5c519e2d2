using System.Linq;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class SpecialGuestMoonRabbitRequestDialog
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here (the buttons' own with their image's sprite, the buttons'
        /// canvas group, an arrow and a reward view for each of the three questions, the pool's recipe toggle), and
        /// the select, hint and quit buttons raise their clicks; its close button is hidden: the quiz ends by its quit (a
        /// close alone left the guest's locks taken for good).
        /// </summary>
        void Awake()
        {
            JoinCloseButton();
            CloseButton.gameObject.SetActive(false);
            BlankPrefabParts.Add(this);
            foreach (UIButton button in new[] { selectButton, showHintButton, quitButton })
            {
                BlankPrefabParts.Add(button).buttonImage.gameObject.AddComponent<SkyAssetSpriteRenderer>();
            }
            buttons.AddComponent<CanvasGroup>();
            rewardArrows = Enumerable.Range(0, 3).Select(i => AddPart("RewardArrow" + i)).ToArray();
            rewardViews = Enumerable.Range(0, 3).Select(i => AddPart("RewardView" + i).AddComponent<SpecialGuestMoonRabbitRewardView>()).ToArray();
            selectTogglePool.prefab = AddPart("SelectToggle");
            selectTogglePool.prefab.SetActive(false);
            selectTogglePool.prefab.AddComponent<SpecialGuestMoonRabbitSelectToggle>();
            selectButton.onClick.AddListener(() => onSelectButtonClick?.Invoke());
            showHintButton.onClick.AddListener(() => onShowHintButtonClick?.Invoke());
            quitButton.onClick.AddListener(() => onQuitButtonClick?.Invoke());
        }

        GameObject AddPart(string partName)
        {
            GameObject part = new GameObject(partName, typeof(RectTransform));
            part.transform.SetParent(transform, false);
            return part;
        }
    }

    public partial class SpecialGuestMoonRabbitSelectToggle
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, and switching the toggle on shows its dialog's select
        /// button.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            toggle.onValueChanged += isOn =>
            {
                if (isOn)
                {
                    GetComponentInParent<SpecialGuestMoonRabbitRequestDialog>().OnSelectToggleOn(toggle);
                }
            };
        }
    }

    public partial class SpecialGuestMoonRabbitRewardView
    {
        /// <summary>
        /// A blank prefab has no parts: the chest info (which makes its own icon, count and tooltip) and the reveal
        /// animator are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            gameObject.AddComponent<Animator>();
        }
    }
}
