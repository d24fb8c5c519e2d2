using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A barn item's icon (BarnItemInfo part).
    /// </summary>
    public class BarnItemInfoIcon : MonoBehaviour
    {
        public UIAnchor anchorIcon;

        public void Show(SkyAssetPrefab iconPrefab)
        {
            anchorIcon?.SetPrefab(iconPrefab);
            anchorIcon?.AddChild();
        }
    }

    /// <summary>
    /// A craft item's big icon (BarnItemInfo part).
    /// </summary>
    public class CraftItemInfoIcon : MonoBehaviour
    {
        public UIAnchor anchorIconBig;

        public void Show(SkyAssetPrefab iconPrefab)
        {
            anchorIconBig?.SetPrefab(iconPrefab);
            anchorIconBig?.AddChild();
        }
    }

    /// <summary>
    /// A barn item's name (BarnItemInfo part).
    /// </summary>
    public class BarnItemInfoName : MonoBehaviour
    {
        public TMP_Text nameText;
    }

    /// <summary>
    /// How many of the item the barn holds (BarnItemInfo part).
    /// </summary>
    public class BarnItemInfoCount : MonoBehaviour
    {
        public UITextInt countText;
    }

    /// <summary>
    /// How long crafting the item takes (BarnItemInfo part).
    /// </summary>
    public class CraftItemInfoDuration : MonoBehaviour
    {
        public UITimer timer;
    }

    /// <summary>
    /// How long growing the item takes (BarnItemInfo part).
    /// </summary>
    public class GrowItemInfoDuration : MonoBehaviour
    {
        public UITimer timer;
    }

    /// <summary>
    /// The items crafting takes, one chest view each (BarnItemInfo part).
    /// </summary>
    public class CraftItemInfoCostList : MonoBehaviour
    {
        public UIObjectPool costPool;

        public void Show(CoreGame game, CoreGameView gameView, LootData.Chest[] cost)
        {
            if (costPool == null)
            {
                return;
            }
            costPool.ReleaseAll();
            foreach (LootData.Chest chest in cost ?? new LootData.Chest[0])
            {
                costPool.Get<UIChest>().Initialize(game, gameView, chest);
            }
        }
    }
}
