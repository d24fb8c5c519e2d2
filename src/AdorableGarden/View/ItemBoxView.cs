/*
 * Base for item box views. Initialize stores the game, the game view, the room and the definition,
 * places the transform from the placement settings, and only then calls the subclass's
 * OnInitialize. Subclasses can therefore rely on all of these being set when their setup runs. The
 * abstract hooks are the points where each concrete layout plugs in.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A room's pile of dropped items (an ItemBoxDef placed at its placement point), with its UI
    /// label; ItemBoxSingleView and ItemBoxMultiView lay the items out.
    /// </summary>
    public abstract class ItemBoxView : MonoBehaviour
    {
        public SkyAssetPrefab uiItemBoxViewPrefab;

        protected BaseGame game;
        protected BaseGameView gameView;

        public BaseRoomView RoomView { get; private set; }
        public ItemBoxDef ItemBoxDef { get; private set; }
        /// <summary>
        /// Null until Initialize has stored a definition.
        /// </summary>
        public string TemplateId => ItemBoxDef?.itemBoxId;
        public UIItemBoxView UiItemBoxView { get; set; }
        /// <summary>
        /// Set and read from outside; nothing in this class changes it.
        /// </summary>
        public bool IsItemDropping { get; set; }

        public void Initialize(BaseGame game, BaseGameView gameView, BaseRoomView roomView, ItemBoxDef itemBoxDef, PlacementSettings placementSettings)
        {
            this.game = game;
            this.gameView = gameView;
            RoomView = roomView;
            ItemBoxDef = itemBoxDef;
            // Position and scale are applied before OnInitialize, so any layout built there
            // already sees the final transform.
            transform.localPosition = placementSettings.roomPos;
            transform.localScale = placementSettings.scale;
            OnInitialize();
        }

        public abstract void OnInitialize();

        public abstract void OnUnload();

        public abstract void OnClicked();

        public abstract void OnModelEventItemBoxUpdated(ModelEventItemBoxUpdatedData eventData);
    }
}
