using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class NeighborInfoView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the free, cost and ad buttons running the invite
        /// click and the extend button its own.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this).buttonFree.onClick.AddListener(OnInviteButtonClick);
            buttonCost.onClick = OnInviteButtonClick;
            buttonAds.onClick = OnInviteButtonClick;
            buttonExtend.onClick = OnExtendButtonClick;
        }
    }
}
