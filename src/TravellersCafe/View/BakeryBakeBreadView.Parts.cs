namespace Miraren.TravellersCafe.View
{
    public partial class BakeryBakeBreadView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here (the bake button with its label), and each button runs
        /// its click handler as the prefab wires it.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            BlankPrefabParts.Add(bakeButton);
            adsButton.onClick.AddListener(OnAdsButtonClick);
            bakeButton.onClick.AddListener(OnBakeButtonClick);
            tapButton.onClick.AddListener(OnTapButtonClick);
            collectBreadButton.onClick.AddListener(OnCollectBreadButtonClick);
            closeButton.onClick.AddListener(OnCloseButtonClick);
        }
    }
}
