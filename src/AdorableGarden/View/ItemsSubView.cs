using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// ItemsSubView; ItemsSubViewExt holds its logic.
    /// </summary>
    public class ItemsSubView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public ItemBoxView GetItemBoxView(string itemBoxId) => ItemsSubViewExt.GetItemBoxView(this, itemBoxId);

        public ItemBoxView CreateItemBoxView(BaseRoomView roomView, ItemBoxDef itemBoxDef) => ItemsSubViewExt.CreateItemBoxView(game, gameView, roomView, this, itemBoxDef);

        public ItemView GetItemView(long instanceId) => ItemsSubViewExt.GetItemView(this, instanceId);

        public ItemView CreateItemView(Item item) => ItemsSubViewExt.CreateItemView(game, gameView, this, item);

        public ItemView CreateItemView(Item item, PlacementSettings placementSettings) => ItemsSubViewExt.CreateItemView(game, gameView, this, item, placementSettings);

        public void RemoveItemView(long itemInstanceId) => ItemsSubViewExt.RemoveItemView(game, gameView, this, itemInstanceId);
    }
}
