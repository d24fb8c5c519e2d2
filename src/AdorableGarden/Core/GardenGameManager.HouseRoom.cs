using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// The parts of the house scene its prefab would hold: each category's parent of its house
        /// views, the anchor of its UI and the camera that shows them; the HUD with the category
        /// switch (request, our house and the challenge event) and the button back to the garden;
        /// the resource counters that decor editing fades; the units sub view with the pools of the
        /// house's unit and guest views. A decor placed in a house, removed, moved,
        /// flipped or its layering changed, and a unit flipped, reaches the house view showing it; a unit
        /// entering or leaving a house reaches the sub view; new request options reach the
        /// request screen and the switch, a change of the player's challenge entries the challenge screen,
        /// a change of the draw's items the challenge screen's draw widget, a decor flipped the challenge screen (its design view's edit rect); decor owned, used,
        /// removed, previewed and bought from the catalog, and resources, reach its design view; a change of the category shown
        /// reaches the sub view, which shows that category's house, the camera control and the
        /// switch. Decor owned, used, removed, moved, seen and flipped reach our houses' screen; decor owned,
        /// placed and seen, resources and player stats reach the switch, which the HUD also ticks.
        /// The decor shop's preview room, once made, gets the drag bounds its prefab holds (a blank
        /// collider), on whose bottom centre the shop stages the decor it shows.
        /// </summary>
        void CreateHouseRoom(HouseGameView houseView, HouseSubView houseSubView)
        {
            HouseCameraControl cameraCtrl = AddPart<HouseCameraControl>(houseView.transform, "HouseCameraControl");
            AddPart<CameraSubView>(houseView.transform, "CameraSubView").cameraCtrl = cameraCtrl;
            foreach (HouseSubView.HouseData houseData in houseSubView.houseDataList)
            {
                houseData.houseViewParent = new GameObject(houseData.houseCategory + "Houses").transform;
                houseData.houseViewParent.SetParent(houseSubView.transform, false);
                houseData.anchorUi = AddPart<UIAnchor>(houseData.uiCanvas.transform, "AnchorUi");
                houseData.anchorUi.SetPrefab(new SkyAssetPrefab(AssetLoadType.AssetBundle, "house/ui", "UIHouse" + houseData.houseCategory + "View") { component = CategoryView(houseData.houseCategory) });
                cameraCtrl.cameras.Add(new HouseCameraControl.CameraData { category = houseData.houseCategory, camera = AddPart<Camera>(cameraCtrl.transform, houseData.houseCategory + "Camera") });
            }
            HeadsUpDisplaySubView hud = AddPart<HeadsUpDisplaySubView>(houseView.transform, "HeadsUpDisplaySubView");
            HouseSwitchHudButton switchButton = AddPart<HouseSwitchHudButton>(houseView.transform, "HouseSwitchHudButton");
            switchButton.houseButtons = new[] { AddPart<UIHouseCategoryButton>(switchButton.transform, "RequestButton"), AddPart<UIHouseCategoryButton>(switchButton.transform, "OursButton"), AddPart<UIHouseCategoryButton>(switchButton.transform, "EventButton") };
            switchButton.houseButtons[0].category = HouseCategory.Request;
            switchButton.houseButtons[1].category = HouseCategory.Ours;
            switchButton.houseButtons[2].category = HouseCategory.Event;
            foreach (UIHouseCategoryButton houseButton in switchButton.houseButtons)
            {
                switchButton.uiData.Add(new HouseSwitchHudButton.HouseSwitchData { category = houseButton.category });
            }
            hud.AddButton(switchButton);
            switchButton.OnInitialize(houseView.Game, houseView);
            hud.AddButton(AddPart<ToGardenHudButton>(houseView.transform, "ToGardenHudButton"));
            ResourcesSubView resources = AddResources(houseView.Game, houseView);
            resources.anim = resources.gameObject.AddComponent<Animator>();
            resources.gameObject.AddComponent<CanvasGroup>();
            AddPart<ObjectPoolSubView>(houseView.transform, "ObjectPoolSubView");
            UnitsSubView unitsSubView = AddPart<UnitsSubView>(houseView.transform, "UnitsSubView");
            unitsSubView.unitViewPool = AddPart<GameObjectPool>(unitsSubView.transform, "UnitViewPool");
            unitsSubView.guestViewPool = AddPart<GameObjectPool>(unitsSubView.transform, "GuestViewPool");
            houseView.Game.ModelEventHouseDecorInstanceCreated += houseSubView.OnModelEventHouseDecorInstanceCreated;
            houseView.Game.HouseModelEventUnitEntered += houseSubView.OnHouseModelEventUnitEntered;
            houseView.Game.HouseModelEventUnitExited += houseSubView.OnHouseModelEventUnitExited;
            houseView.Game.ModelEventHouseDecorSortingChanged += eventData => houseSubView.GetHouseView(eventData.houseType)?.OnModelEventHouseDecorSortingChanged(eventData);
            houseView.Game.ModelEventHouseDecorInstanceRemoved += eventData => houseSubView.GetHouseView(eventData.houseType)?.OnModelEventHouseDecorInstanceRemoved(eventData);
            houseView.Game.ModelEventHouseDecorInstanceMoved += eventData => houseSubView.GetHouseView(eventData.houseType)?.OnModelEventHouseDecorInstanceMoved(eventData);
            houseView.Game.ModelEventHouseDecorFlipped += eventData => houseSubView.GetHouseView(eventData.houseType)?.OnModelEventHouseDecorFlipped(eventData);
            houseView.Game.ModelEventHouseUnitFlipped += eventData => houseSubView.GetHouseView(eventData.houseType)?.OnModelEventHouseUnitFlipped(eventData);
            houseView.Game.ModelEventHouseDecorPreviewCreated += eventData => houseSubView.GetHouseView(eventData.houseType)?.OnModelEventHouseDecorPreviewCreated(eventData);
            houseView.Game.ModelEventHouseDecorPreviewRemoved += eventData => houseSubView.GetHouseView(eventData.houseType)?.OnModelEventHouseDecorPreviewRemoved(eventData);
            houseView.Game.ModelEventHouseOptionsChanged += eventData => (houseSubView.GetUIHouseView(HouseCategory.Request) as UIHouseRequestView)?.OnModelEventHouseOptionsChanged(eventData);
            houseView.Game.ModelEventHouseOptionsChanged += switchButton.OnModelEventHouseOptionsChanged;
            UIHouseOursView OursView() => houseSubView.GetUIHouseView(HouseCategory.Ours) as UIHouseOursView;
            houseView.Game.ModelEventHouseDecorOwnedCountChanged += eventData => OursView()?.OnModelEventHouseDecorOwnedCountChanged(eventData);
            houseView.Game.ModelEventHouseDecorUsedCountChanged += eventData => OursView()?.OnModelEventHouseDecorUsedCountChanged(eventData);
            houseView.Game.ModelEventHouseDecorInstanceRemoved += eventData => OursView()?.OnModelEventHouseDecorInstanceRemoved(eventData);
            houseView.Game.ModelEventHouseDecorInstanceMoved += eventData => OursView()?.OnModelEventHouseDecorInstanceMoved(eventData);
            houseView.Game.ModelEventHouseDecorSeenUpdated += eventData => OursView()?.OnModelEventHouseDecorSeenUpdated(eventData);
            houseView.Game.ModelEventHouseDecorFlipped += eventData => OursView()?.OnModelEventHouseItemFlipped(eventData.houseType, eventData.instanceId);
            houseView.Game.ModelEventHouseDecorOwnedCountChanged += switchButton.OnModelEventHouseDecorOwnedCountChanged;
            houseView.Game.ModelEventHouseDecorInstanceCreated += switchButton.OnModelEventHouseDecorInstanceCreated;
            houseView.Game.ModelEventHouseDecorSeenUpdated += switchButton.OnModelEventHouseDecorSeenUpdated;
            houseView.Game.ModelEventResourceUpdated += switchButton.OnModelEventResourceUpdated;
            houseView.Game.ModelEventPlayerStatUpdated += switchButton.OnModelEventPlayerStatChanged;
            hud.fourFPSUpdates.Add(switchButton.OnUpdateFourFPS);
            houseView.Game.ModelEventAuxChallengeHouseUpdated += eventData => (houseSubView.GetUIHouseView(HouseCategory.Event) as UIHouseChallengeView)?.OnModelEventAuxChallengeHouseUpdated(eventData);
            houseView.Game.ModelEventChallengeGachaItemsUpdated += eventData => (houseSubView.GetUIHouseView(HouseCategory.Event) as UIHouseChallengeView)?.EventView?.OnModelEventChallengeGachaItemsUpdated(eventData);
            houseView.Game.ModelEventHouseDecorFlipped += eventData => (houseSubView.GetUIHouseView(HouseCategory.Event) as UIHouseChallengeView)?.OnModelEventHouseItemFlipped(eventData.houseType, eventData.instanceId);
            UIChallengeDesignView DesignView() => (houseSubView.GetUIHouseView(HouseCategory.Event) as UIHouseChallengeView)?.DesignView;
            houseView.Game.ModelEventHouseDecorOwnedCountChanged += eventData => DesignView()?.OnModelEventHouseDecorOwnedCountChanged(eventData);
            houseView.Game.ModelEventHouseDecorUsedCountChanged += eventData => DesignView()?.OnModelEventHouseDecorUsedCountChanged(eventData);
            houseView.Game.ModelEventHouseDecorInstanceRemoved += eventData => DesignView()?.OnModelEventHouseDecorInstanceRemoved(eventData);
            houseView.Game.ModelEventHouseDecorPreviewCreated += eventData => DesignView()?.OnModelEventHouseDecorPreviewCreated(eventData);
            houseView.Game.ModelEventHouseDecorPreviewRemoved += eventData => DesignView()?.OnModelEventHouseDecorPreviewRemoved(eventData);
            houseView.Game.ModelEventHouseDecorCatalogUnlocked += eventData => DesignView()?.OnModelEventHouseDecorCatalogUnlocked(eventData);
            houseView.Game.ModelEventResourceUpdated += eventData => DesignView()?.OnModelEventResourceUpdated(eventData);
            houseView.ViewEventHouseViewCreated += eventData =>
            {
                HouseView shopRoom = eventData.houseType == HouseType.DecorShop ? houseSubView.GetHouseView(eventData.houseType) : null;
                if (shopRoom != null)
                {
                    shopRoom.DragBoundsColl = AddPart<BoxCollider2D>(shopRoom.transform, "DragBoundsColl");
                }
            };
            houseView.ViewEventHouseDisplayCategoryChanged += houseSubView.OnViewEventHouseDisplayCategoryChanged;
            houseView.ViewEventHouseDisplayCategoryChanged += cameraCtrl.OnViewEventHouseDisplayCategoryChanged;
            houseView.ViewEventHouseDisplayCategoryChanged += switchButton.OnViewEventHouseDisplayCategoryChanged;
        }

        /// <summary>
        /// The screen a category's UI prefab carries: our houses, the challenge house (the
        /// Event category, as its tutorial finds it) and the request screen (as the house intro
        /// finds it).
        /// </summary>
        static System.Type CategoryView(HouseCategory category)
        {
            switch (category)
            {
                case HouseCategory.Ours: return typeof(UIHouseOursView);
                case HouseCategory.Event: return typeof(UIHouseChallengeView);
                case HouseCategory.Request: return typeof(UIHouseRequestView);
                default: return typeof(UIHouseView);
            }
        }
    }
}
