using System;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Asks the player to pay a cost (or an alternative cost) for something. Paying runs that
    /// cost's callback, and closing without paying runs the reject callback when isRejectOnClose;
    /// the dialog then closes unless isStayOpenOnAcceptOrReject.
    /// </summary>
    public class CostConfirmDialog : UIOverlay
    {
        public TMP_Text titleText;
        public TMP_Text contentText;
        public UICostButton costButton;
        public UICostButton altCostButton;
        public bool isRejectOnClose;
        public bool isStayOpenOnAcceptOrReject;
        Action costAcceptCallback;
        Action rejectCallback;
        Action altCostAcceptCallback;
        bool isAnswered;

        /// <summary>
        /// Makes the parts its prefab would hold and does not: the texts, the cost and alternative
        /// cost buttons, and the chest info a reward-claim dialog shows its reward in.
        /// </summary>
        void Awake()
        {
            titleText = titleText != null ? titleText : Part<TextMeshProUGUI>("TitleText");
            contentText = contentText != null ? contentText : Part<TextMeshProUGUI>("ContentText");
            costButton = costButton != null ? costButton : Part<UICostButton>("CostButton");
            altCostButton = altCostButton != null ? altCostButton : Part<UICostButton>("AltCostButton");
            if (GetComponent<UIChestInfo>() == null)
            {
                gameObject.AddComponent<UIChestInfo>();
            }
        }

        T Part<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.AddComponent<T>();
        }

        public void Initialize(Action costAcceptCallback, Action rejectCallback, Action altCostAcceptCallback)
        {
            this.costAcceptCallback = costAcceptCallback;
            this.rejectCallback = rejectCallback;
            this.altCostAcceptCallback = altCostAcceptCallback;
            isAnswered = false;
            if (costButton != null)
            {
                costButton.onClick = OnCostButtonClick;
            }
            if (altCostButton != null)
            {
                altCostButton.onClick = OnAltCostButtonClick;
            }
        }

        public void OnCostButtonClick() => Answer(costAcceptCallback);
        public void OnAltCostButtonClick() => Answer(altCostAcceptCallback);
        public void OnRejectButtonClick() => Answer(rejectCallback);

        public override void OnClose()
        {
            if (!isAnswered && isRejectOnClose)
            {
                isAnswered = true;
                rejectCallback?.Invoke();
            }
        }

        void Answer(Action callback)
        {
            isAnswered = true;
            callback?.Invoke();
            if (!isStayOpenOnAcceptOrReject)
            {
                RequestClose();
            }
            else
            {
                isAnswered = false;
            }
        }
    }
}
