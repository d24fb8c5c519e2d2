using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One item a craft or a hatch costs, with how many the barn holds.
    /// </summary>
    public class CraftItemCost : MonoBehaviour
    {
        public UIAnchor anchorIcon;
        public Miraren.UI.UITextInt countText;

        public string ItemId { get; private set; }
        public int Count { get; private set; }

        /// <summary>
        /// Shows the item and, as "have/need", how many the barn holds against count.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, string itemId, int count)
        {
            ItemId = itemId;
            Count = count;
            anchorIcon?.SetPrefab((ItemData.GetItemById(itemId) as BarnItemData)?.iconPrefab);
            anchorIcon?.AddChild();
            countText?.SetMultiValue(0, game.GetBarnItemCount(itemId));
            countText?.SetMultiValue(1, count);
        }
    }
}
