using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;
using UnityEngine;
using UnityEngine.Events;

namespace Miraren.UI
{
    /// <summary>
    /// A dialog's answer buttons: each fires its event with the dialog.
    /// </summary>
    public partial class UIDialog : MonoBehaviour
    {
        public UnityEvent<UIDialog> onDialogAccepted = new UnityEvent<UIDialog>();
        public UnityEvent<UIDialog> onDialogRejected = new UnityEvent<UIDialog>();
        public UIButton acceptButton;
        public UIButton rejectButton;

        /// <summary>
        /// A blank prefab has no parts: they are made here, each button with its label, the accept button accepting and
        /// the reject button rejecting.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            BlankPrefabParts.Add(acceptButton);
            BlankPrefabParts.Add(rejectButton);
            acceptButton.onClick.AddListener(OnAcceptButtonClick);
            rejectButton.onClick.AddListener(OnRejectButtonClick);
        }

        public void OnAcceptButtonClick()
        {
            onDialogAccepted.Invoke(this);
        }

        public void OnRejectButtonClick()
        {
            onDialogRejected.Invoke(this);
        }
    }

    /// <summary>
    /// An overlay holding a dialog; it closes once the dialog is answered.
    /// </summary>
    public partial class UIOverlayDialog : UIOverlay
    {
        public UIDialog dialog;
        public TravellersCafe.View.UIResource uiCost;

        void Awake()
        {
            dialog = GetComponent<UIDialog>() ?? gameObject.AddComponent<UIDialog>();
            BlankPrefabParts.Add(this);
            dialog.onDialogAccepted.AddListener(_ => Close());
            dialog.onDialogRejected.AddListener(_ => Close());
        }

        /// <summary>
        /// A close without an answer (its close button, a tap on the dimmed background) first runs what its opener counts
        /// it as (AppendOnCloseOneTimeCallback); an answer closes it without that.
        /// </summary>
        public override bool IsCanClose()
        {
            RunOnCloseOneTimeCallbacks();
            return true;
        }
    }

}

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// Creates overlays from their prefabs and opens them on the OverlaySubView's stack.
    /// </summary>
    public partial class UIOverlayController : MonoBehaviourSingleton<UIOverlayController>
    {
        /// <summary>
        /// Opens the overlay of this prefab, making it first unless one is already there.
        /// </summary>
        public T CreateOrOpenOverlay<T>(SkyAssetPrefab prefab) where T : UIOverlay
        {
            string overlayName = prefab?.prefabAssetName ?? typeof(T).Name;
            Transform overlayRoot = MetaManager.MetaView.GetSubView<View.OverlaySubView>().transform;
            T overlay = overlayRoot.Find(overlayName)?.GetComponent<T>();
            if (overlay == null)
            {
                overlay = new GameObject(overlayName, typeof(ObjectData)).AddComponent<T>();
                if (typeof(T) == typeof(UIOverlay))
                    overlay.gameObject.AddComponent<UIOverlayHideAnim>();
                overlay.transform.SetParent(overlayRoot, false);
            }
            overlay.Open();
            return overlay;
        }

        /// <summary>
        /// Makes a closed overlay of this prefab under convertTransform (the overlay layer for null), active as its prefab
        /// is, so that what its Initialize starts runs; the caller opens it. pushPop and addingVariant are how the real prefab is stacked and dressed, which a blank one ignores.
        /// The overlay is the prefab's own kind of T where its asset names one (SkyAssetPrefab.componentsByAsset), beside the
        /// other components the asset names.
        /// </summary>
        public T CreateOverlay<T>(SkyAssetPrefab prefab, Transform convertTransform = null, bool pushPop = false, string addingVariant = null) where T : UIOverlay
        {
            System.Type[] named = prefab?.prefabAssetName != null && SkyAssetPrefab.componentsByAsset.TryGetValue(prefab.prefabAssetName, out System.Type[] found) ? found : new System.Type[0];
            System.Type type = System.Array.Find(named, typeof(T).IsAssignableFrom) ?? typeof(T);
            T overlay = (T)new GameObject(prefab?.prefabAssetName ?? typeof(T).Name).AddComponent(type);
            foreach (System.Type other in named)
            {
                if (other != type)
                {
                    overlay.gameObject.AddComponent(other);
                }
            }
            overlay.transform.SetParent(convertTransform ?? MetaManager.MetaView.GetSubView<View.OverlaySubView>().transform, false);
            return overlay;
        }

        View.OverlaySubView OverlaySubView => MetaManager.MetaView?.GetSubView<View.OverlaySubView>();

        /// <summary>
        /// The open overlay in front of the others; null when none is open or there is no meta view.
        /// </summary>
        public UIOverlay GetFrontOverlay()
        {
            return OverlaySubView != null ? OverlaySubView.GetFrontOverlay() : null;
        }

        public T GetOpenedOverlay<T>() where T : UIOverlay
        {
            return OverlaySubView.GetOpenedOverlay<T>();
        }

        public UIOverlay[] GetAllOpenedOverlays()
        {
            return OverlaySubView.GetAllOpenedOverlays();
        }

        public void ClearOverlays()
        {
            OverlaySubView.CloseAllOverlays(false);
        }
    }
}
