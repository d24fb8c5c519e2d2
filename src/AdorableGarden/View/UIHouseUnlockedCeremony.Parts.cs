using TMPro;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseUnlockedCeremony
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the names' pool copies a blank text, and the
        /// close button (its click closes the ceremony) is made here.
        /// </summary>
        void Awake()
        {
            if (unlockedNamePool == null)
            {
                BlankPrefabParts.Add(this).unlockedNamePool.prefab = UIHouseDecorFilterView.CellPrefab<TextMeshProUGUI>(transform, "UnlockedNamePrefab").gameObject;
                GardenView.Part<Button>(transform, "CloseButton").onClick.AddListener(OnCloseButtonClick);
            }
        }
    }
}
