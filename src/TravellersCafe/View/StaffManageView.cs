using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The staff list.
    /// </summary>
    public partial class StaffManageView : UIOverlay
    {
        public StaffManageScroller scroller;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// A blank prefab has no parts: the staff list is made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }

        /// <summary>
        /// Lists the staff.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            scroller?.Initialize(game, gameView);
        }

        public void OnModelEventSkinEquipped(ModelEventSkinEquippedData eventData) => StaffManageViewController.OnModelEventSkinEquipped(Game, this, eventData);
    }
}
