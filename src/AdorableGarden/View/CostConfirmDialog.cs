using System;
using Miraren.UI;
using TMPro;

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
