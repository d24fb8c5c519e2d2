using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class PetBalloonRareFindDialog
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the gems button's click taking the loot multiplied
        /// for gems, the ad button's taking it multiplied for an ad and the close button's taking it as it is.
        /// </summary>
        void Awake()
        {
            if (GemsButton == null)
            {
                BlankPrefabParts.Add(this);
                GemsButton.button.onClick.AddListener(OnGemsBtnClick);
                AdsButton.button.onClick.AddListener(OnAdsBtnClick);
                GardenView.Part<Button>(transform, "CloseButton").onClick.AddListener(OnCloseBtnClick);
            }
        }
    }
}
