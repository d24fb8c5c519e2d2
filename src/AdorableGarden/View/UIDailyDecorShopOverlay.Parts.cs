using Miraren.UI;
using UnityEngine;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIDailyDecorShopOverlay
    {
        /// <summary>
        /// A blank prefab has no parts: the shop's camera, the anchors of its house view and
        /// resource bar, and its store view are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }

    public partial class UIDailyDecorShopStoreView
    {
        /// <summary>
        /// A blank prefab has no parts: the preview image (with the texture the shop's camera
        /// renders into), the decor grid, the buy widget, the guest panel and the texts are made
        /// here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            previewImage.texture = previewImage.texture ?? new RenderTexture(512, 512, 16);
        }
    }

    public partial class UIHouseDecorBuyWidget
    {
        /// <summary>
        /// A blank prefab has no parts: its widget (the buy widget itself), the decor and reward
        /// info, the owned count, the buy and cost buttons (the buy button's click asks for the
        /// decor) and the close button (its click asks to close) are made here.
        /// </summary>
        void Awake()
        {
            if (buyButton == null)
            {
                widget = widget != null ? widget : gameObject.AddComponent<UIWidget>();
                BlankPrefabParts.Add(this);
                buyButton.onClick.AddListener(OnBuyButtonClick);
                GardenView.Part<UnityEngine.UI.Button>(transform, "CloseButton").onClick.AddListener(OnCloseButtonClick);
            }
        }
    }
}
