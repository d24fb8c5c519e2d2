using System.Reflection;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGameScene
    {
        /// <summary>
        /// The parts the HUD's prefab holds: its buttons, the top-bar counters and the alerts at the room's left
        /// and right edges (each part blank, each badge anchor placing a blank badge), then the HUD initialized.
        /// </summary>
        void InitializeHeadsUpDisplay()
        {
            HeadsUpDisplaySubView hud = view.GetSubView<HeadsUpDisplaySubView>();
            hud.promoteButton = AddParts(AddChild<PromoteButtonView>(hud.transform, "PromoteButton"));
            hud.upgradeButton = AddParts(AddChild<UpgradeButtonView>(hud.transform, "UpgradeButton"));
            hud.staffManageButton = AddParts(AddChild<StaffManageButtonView>(hud.transform, "StaffManageButton"));
            hud.guestManageButton = AddParts(AddChild<GuestManageButtonView>(hud.transform, "GuestManageButton"));
            hud.guidedTaskButton = AddParts(AddChild<GuidedTaskButtonView>(hud.transform, "GuidedTaskButton"));
            hud.battlePassButton = AddParts(AddChild<BattlePassButtonView>(hud.transform, "BattlePassButton"));
            hud.storeButton = AddParts(AddChild<StoreButtonView>(hud.transform, "StoreButton"));
            foreach (SpecType specType in new[] { SpecType.ACORNS, SpecType.GEMS, SpecType.STARS })
            {
                UIResourceView counter = AddParts(AddChild<UIResourceView>(hud.transform, specType + "Counter"));
                counter.uiResource.specType = specType;
                counter.lootGainReceiver.specType = specType;
                hud.resourceViews.Add(counter);
            }
            foreach (RoomData.RoomDir roomDir in new[] { RoomData.RoomDir.L, RoomData.RoomDir.R })
            {
                AlertRoomView alert = AddParts(AddChild<AlertRoomView>(hud.transform, "AlertRoom" + roomDir));
                alert.roomDir = roomDir;
                alert.Initialize(game, view);
            }
            hud.Initialize(view, game);
        }

        static T AddParts<T>(T component) where T : Component
        {
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                if (field.GetValue(component) != null || (field.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(field.FieldType)))
                {
                    continue;
                }
                GameObject part = new GameObject(field.Name);
                part.transform.SetParent(component.transform, false);
                Component partComponent = field.FieldType == typeof(GameObject) ? null : part.AddComponent(field.FieldType == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : field.FieldType);
                (partComponent as UIAnchor)?.SetPrefab(new SkyAssetPrefab(AssetLoadType.AssetBundle, "hud/prefabs", field.Name));
                field.SetValue(component, partComponent != null ? (object)partComponent : part);
            }
            return component;
        }
    }
}
