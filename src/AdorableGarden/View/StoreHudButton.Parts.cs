using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class HeadsUpDisplaySubView
    {
        /// <summary>
        /// A blank prefab has no parts: the garden's HUD holds the store button, made here.
        /// </summary>
        void Awake()
        {
            if (GetComponentInParent<GardenGameView>() != null && GetButton<StoreHudButton>() == null)
            {
                GardenView.Part<StoreHudButton>(transform, "StoreHudButton");
            }
        }
    }

    public partial class StoreHudButton
    {
        /// <summary>
        /// A blank prefab has no parts: the button (its click opens the store) and the alert anchor
        /// are made here.
        /// </summary>
        void Awake()
        {
            if (button == null)
            {
                button = GardenView.Part<Button>(transform, "Button").gameObject.AddComponent<UIButton>();
                button.onClick.AddListener(OnButtonClick);
            }
            anchorAlert = anchorAlert != null ? anchorAlert : GardenView.Part<UIAnchor>(transform, "AnchorAlert");
        }

        /// <summary>
        /// Once the garden's model and view are made, the button is set up over them and follows
        /// the store's updates (it shows once the store unlocks).
        /// </summary>
        void Start()
        {
            GardenGameView view = GetComponentInParent<GardenGameView>();
            OnInitialize(view.gameModel, view);
            view.gameModel.ModelEventSkyStoreUpdated += OnModelEventSkyStoreUpdated;
        }
    }
}
