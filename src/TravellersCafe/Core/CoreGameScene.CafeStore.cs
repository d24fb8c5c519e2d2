using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGameScene
    {
        /// <summary>
        /// The parts the HUD's prefab holds: its buttons, the top-bar counters and the alerts at the room's left
        /// and right edges (its prefab's parts, blank), then the HUD initialized. A promote tap raises the promote view
        /// event, a staff tap goes to the staff button's click and a tap on the battle pass or store button (its own Button)
        /// to its click, as the prefab wires them; the decor set button (its tap opens the decor sets; it shows the set of the room
        /// shown) beside them. A counter's tap opens the store at its resource.
        /// </summary>
        void InitializeHeadsUpDisplay()
        {
            HeadsUpDisplaySubView hud = view.GetSubView<HeadsUpDisplaySubView>();
            hud.promoteButton = BlankPrefabParts.Add(AddChild<PromoteButtonView>(hud.transform, "PromoteButton"));
            hud.upgradeButton = BlankPrefabParts.Add(AddChild<UpgradeButtonView>(hud.transform, "UpgradeButton"));
            hud.staffManageButton = BlankPrefabParts.Add(AddChild<StaffManageButtonView>(hud.transform, "StaffManageButton"));
            hud.guestManageButton = BlankPrefabParts.Add(AddChild<GuestManageButtonView>(hud.transform, "GuestManageButton"));
            hud.battlePassButton = BlankPrefabParts.Add(AddChild<BattlePassButtonView>(hud.transform, "BattlePassButton"));
            hud.storeButton = BlankPrefabParts.Add(AddChild<StoreButtonView>(hud.transform, "StoreButton"));
            hud.promoteButton.button.onClick.AddListener(() => view.OnViewEvent(new ViewEventPromoteClickedData()));
            hud.staffManageButton.button.onClick.AddListener(hud.staffManageButton.OnButtonClick);
            hud.battlePassButton.gameObject.AddComponent<Button>().onClick.AddListener(hud.battlePassButton.OnButtonClick);
            hud.storeButton.gameObject.AddComponent<Button>().onClick.AddListener(hud.storeButton.OnButtonClick);
            DecorSetButtonView decorSetButton = BlankPrefabParts.Add(AddChild<DecorSetButtonView>(hud.transform, "DecorSetButton"));
            decorSetButton.button.onClick.AddListener(decorSetButton.OnButtonClick);
            foreach (SpecType specType in new[] { SpecType.ACORNS, SpecType.GEMS, SpecType.STARS })
            {
                UIResourceView counter = BlankPrefabParts.Add(AddChild<UIResourceView>(hud.transform, specType + "Counter"));
                counter.uiResource.specType = specType;
                counter.lootGainReceiver.specType = specType;
                counter.gameObject.AddComponent<Button>().onClick.AddListener(() => counter.OnStoreOpenButtonClick());
                hud.resourceViews.Add(counter);
            }
            foreach (RoomData.RoomDir roomDir in new[] { RoomData.RoomDir.L, RoomData.RoomDir.R })
            {
                AlertRoomView alert = BlankPrefabParts.Add(AddChild<AlertRoomView>(hud.transform, "AlertRoom" + roomDir));
                alert.roomDir = roomDir;
                alert.Initialize(game, view);
            }
            hud.Initialize(view, game);
            decorSetButton.Initialize(game, view);
            game.ModelEventCurRoomUpdated += decorSetButton.OnModelEventCurRoomUpdated;
        }
    }
}
