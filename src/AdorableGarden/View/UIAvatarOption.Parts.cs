using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public abstract partial class UIAvatarOption
    {
        /// <summary>
        /// A blank prefab has no parts: the button, whose click picks the option's look, and the selected mark
        /// (and a face or hair option's icon) are blank children.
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
