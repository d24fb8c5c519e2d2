using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class YardPrestigeCeremonyView
    {
        /// <summary>
        /// A blank prefab has no parts: the yard's name and thumbnail, the pool its rewards are
        /// listed in, the confirm button (its click closes the ceremony) and its canvas, drawn by
        /// a UI camera (where the rewards fly up from), are made here.
        /// </summary>
        void Awake()
        {
            if (rewardsPool == null)
            {
                BlankPrefabParts.Add(this);
                GardenView.Part<Button>(transform, "ConfirmButton").onClick.AddListener(OnConfirmButtonClick);
                gameObject.AddComponent<Canvas>().worldCamera = GardenView.Part<Camera>(transform, "UICamera");
            }
        }
    }
}
