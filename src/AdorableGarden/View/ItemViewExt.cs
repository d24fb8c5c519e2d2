/*
 * Handles the lifecycle of a placed item's view. OnInitialize lowers crate items by CRATE_Y_OFFSET
 * once per placement, then attaches a UI view taken from the object pool or newly created, and
 * initialises it. OnUnload forgets the crate offset and returns the UI view to the pool. OnPressed
 * raises a pooled view event carrying the item's instance id. The static offset map is the only
 * state shared across calls.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View {

    public static class ItemViewExt {

        #region Constants

        /// <summary>
        /// A negative value, so crates sit slightly lower than their placement point.
        /// </summary>
        private const float CRATE_Y_OFFSET = -0.15f;

        /// <summary>
        /// Records the position each crate view had after it was lowered, and is compared exactly
        /// with Vector3.Equals. For example, a crate at y 1.0 moves to 0.85 and that position is
        /// stored. A repeat initialise at 0.85 does nothing. If the crate is placed at 2.0, it
        /// moves to 1.85.
        /// </summary>
        private static readonly Dictionary<ItemView, UnityEngine.Vector3> crateOffsetPositions = new Dictionary<ItemView, UnityEngine.Vector3>();

        #endregion

        #region Initialize

        public static void OnInitialize(BaseGame game, BaseGameView gameView, ItemView itemView) {
            // A null Item or an unknown template id ends initialisation here, with no offset and
            // no UI.
            ItemTemplate itemTemplate = ItemTemplate.GetItemById(itemView.Item?.templateId);
            if (itemTemplate == null) {
                return;
            }

            // The offset is added to the current position unless the crate still sits where it last
            // put it, so a re-initialize without a new placement does not sink it again.
            if (itemView.Item?.templateId == CrateItemTemplateKey.CrateItemTemplate.ToString()
                && !(crateOffsetPositions.TryGetValue(itemView, out UnityEngine.Vector3 offsetPos) && offsetPos.Equals(itemView.transform.position))) {
                UnityEngine.Vector3 pos = itemView.transform.position;
                pos.y += CRATE_Y_OFFSET;
                itemView.transform.position = pos;
                crateOffsetPositions[itemView] = pos;
            }

            // Spawn UI
            if (itemView.UiView == null && itemTemplate.uiPrefab != null) {
                // try use the uiview in the pool first if possible.
                UIItemView uiView = gameView.GetSubView<ObjectPoolSubView>().GetUIFromPool<UIItemView>(itemTemplate.uiPrefab);
                if (uiView == null) {
                    uiView = UI.UIUtil.CreateUI<UIItemView>(itemTemplate.uiPrefab, gameView.roomUiParent);
                }
                // The parent is set again for pooled views as well, and false keeps the view's
                // local layout rather than its old world position.
                uiView?.transform.SetParent(gameView.roomUiParent, false);

                itemView.UiView = uiView;
            }
            // Runs even when the UI view already existed, so a repeat initialise refreshes it with
            // the current item.
            itemView.UiView?.Initialize(game, gameView, itemView.Item, itemView);
        }

        #endregion

        #region Unload

        public static void OnUnload(BaseGame game, BaseGameView gameView, ItemView itemView) {
            // Dropping the entry means the next initialise of this view lowers it again from
            // wherever it is then placed.
            crateOffsetPositions.Remove(itemView);
            if (itemView.UiView != null) {
                itemView.UiView.Unload();
                gameView.GetSubView<ObjectPoolSubView>().Release(itemView.UiView);
                // Cleared so the next OnInitialize fetches a fresh UI view instead of reusing the
                // released one.
                itemView.UiView = null;
            }
        }

        #endregion

        #region Events

        public static void OnPressed(BaseGame game, BaseGameView gameView, ItemView itemView) {
            gameView.ViewEventItemPressed?.Invoke(EventDataPool.instance.GetViewEventItemPressedData(itemView.Item.instanceId));
        }

        #endregion

    }

}
