using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class DecorSlotUpgradeButton
    {
        /// <summary>
        /// A blank prefab has no parts: the cost, the alert and thumbnail anchors, the star pool and
        /// the button (its click asks for the choice's unlock or upgrade) are made here.
        /// </summary>
        void Awake()
        {
            if (button == null)
            {
                BlankPrefabParts.Add(this);
                button.onClick.AddListener(OnButtonClick);
            }
        }
    }
}
