using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The UI over a dropped item (ItemViewExt): the item it shows until unloaded.
    /// </summary>
    public class UIItemView : MonoBehaviour
    {
        public Item Item { get; private set; }
        public ItemView ItemView { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, Item item, ItemView itemView)
        {
            Item = item;
            ItemView = itemView;
        }

        public void Unload()
        {
            Item = null;
            ItemView = null;
        }
    }
}
