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
        public SkyAssetPrefab staffInfoViewPrefab;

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
            scroller.OnStaffSelected = OpenStaffInfoView;
            scroller?.Initialize(game, gameView);
        }

        /// <summary>
        /// A staff tapped in the list: shows its info.
        /// </summary>
        public void OpenStaffInfoView(string staffId)
        {
            StaffInfoView infoView = UIOverlayController.instance.CreateOverlay<StaffInfoView>(staffInfoViewPrefab);
            infoView.Initialize(Game, GameView, staffId);
            infoView.Open();
        }

        public void OnModelEventSkinEquipped(ModelEventSkinEquippedData eventData) => StaffManageViewController.OnModelEventSkinEquipped(Game, this, eventData);
    }
}
