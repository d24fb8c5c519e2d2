using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A resource counter shows a loot entry through its SetChest, as the loot pools hand it out; its parts
    /// (count, icon) are reached through its info panel.
    /// </summary>
    public partial class UIResource : IChestHandler
    {
        UIResourceInfo resourceInfo;

        public UIResourceInfo info
        {
            get
            {
                if (resourceInfo == null)
                {
                    resourceInfo = GetComponent<UIResourceInfo>();
                    if (resourceInfo == null)
                    {
                        resourceInfo = gameObject.AddComponent<UIResourceInfo>();
                    }
                }
                return resourceInfo;
            }
        }
    }
}
