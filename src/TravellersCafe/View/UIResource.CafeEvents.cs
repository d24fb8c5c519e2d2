using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A resource counter shows a loot entry through its SetChest, as the loot pools hand it out; its parts
    /// (count, icon) are reached through its info panel. A blank prefab has no info panel: it is made here, with its
    /// icon, count and ad parts as the counter's children.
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
                        foreach (System.Type partType in new[] { typeof(UIResourceInfoIcon), typeof(UIResourceInfoCount), typeof(UIResourceInfoAds) })
                        {
                            GameObject part = new GameObject(partType.Name, typeof(RectTransform));
                            part.transform.SetParent(transform, false);
                            BlankPrefabParts.Add(part.AddComponent(partType));
                        }
                    }
                }
                return resourceInfo;
            }
        }
    }
}
