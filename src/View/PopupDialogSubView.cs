using System;
using Miraren.UI;
using UnityEngine;

namespace Miraren.View
{
    /// <summary>
    /// Shows a popup dialog (title, message, OK and optional cancel) over everything else.
    /// </summary>
    public class PopupDialogSubView : MonoBehaviour
    {
        /// <summary>
        /// Opens the dialog; a tap on OK runs onOk, on cancel runs onCancel, and either closes it; a close
        /// without an answer (its close button, a tap on the dimmed background) runs onCancel as it closes it.
        /// The title, message and warning show in the dialog's texts, okText and cancelText on its buttons, and a cost
        /// (what OK spends) in its cost display; its cancel button shows only with isShowCancel, its cost only when given.
        /// With isCloseOnDimTap false, a tap on the dimmed background does not close it.
        /// </summary>
        public UIOverlayDialog ShowPopupDialog(StringParamLoc title, StringParamLoc message, StringParamLoc okText,
            StringParamLoc warningText = null, bool isShowCancel = false, StringParamLoc cancelText = null,
            Action onOk = null, Action onCancel = null, bool isCritical = false, bool isCloseOnDimTap = true, LootData.Chest cost = null)
        {
            SkyDebug.Log("[PopupDialogSubView].ShowPopupDialog " + (string)title);
            OverlaySubView overlaySubView = MetaManager.MetaView.GetSubView<OverlaySubView>();
            UIOverlayDialog overlay = overlaySubView.Create<UIOverlayDialog>(new SkyAssetPrefab(AssetLoadType.Bundled, "meta/popup/prefabs", "UIPopupDialog"));
            overlay.dialog.onDialogAccepted.AddListener(_ => onOk?.Invoke());
            overlay.dialog.onDialogRejected.AddListener(_ => onCancel?.Invoke());
            overlay.AppendOnCloseOneTimeCallback(onCancel);
            overlay.titleText.SetText(title);
            overlay.contentText.SetText(message);
            overlay.footnoteText.SetText(warningText);
            overlay.dialog.acceptButton.buttonText.SetText(okText);
            overlay.dialog.rejectButton.buttonText.SetText(cancelText);
            overlay.dialog.rejectButton.gameObject.SetActive(isShowCancel);
            overlay.uiCost.Initialize(null, null, cost);
            overlay.uiCost.gameObject.SetActive(cost != null);
            overlaySubView.Open(overlay);
            OverlayTapCatcher tapCatcher = overlaySubView.GetComponent<OverlayTapToClose>()?.tapCatcher;
            if (!isCloseOnDimTap && tapCatcher != null)
            {
                tapCatcher.onClicked = null;
            }
            return overlay;
        }
    }
}
