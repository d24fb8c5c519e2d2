using System;
using System.Reflection;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Pathfinding;
using UnityEngine;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        public YardLogicContext yardContext { get; private set; }
        public HouseLogicContext houseContext { get; private set; }

        /// <summary>
        /// Once the garden is built, the yard and the house beside it: each with its model (holding the
        /// player's state the garden holds, BaseGame's "shared by every game scene", and the garden's one mailbox), its view, AI and
        /// context, linked to the garden both ways; their events reach their handlers; the yard prestige's
        /// scene changes run its scene.
        /// </summary>
        void CreateYardAndHouse()
        {
            YardHouseStartTemplates.Register();
            YardGame yardGame = ShareBaseGame(new YardGame { gardenGame = context.Game, mailboxManager = context.Game.mailboxManager });
            yardGame.room.templateId = YardHouseStartTemplates.YARD_TEMPLATE_ID;
            yardGame.Initialize(null, null);
            yardContext = new YardLogicContext(yardGame, CreateYardRoom(yardGame), new YardGameAI { gardenAi = context.Ai, WatchAd = context.Ai.WatchAd });
            context.Ai.yardContext = yardContext;
            HouseGame houseGame = ShareBaseGame(new HouseGame { mailboxManager = context.Game.mailboxManager });
            houseGame.Initialize(null);
            context.Game.LinkHouse(houseGame);
            HouseGameView houseView = AddPart<HouseGameView>(transform, "HouseGameView");
            HouseSubView houseSubView = AddPart<HouseSubView>(houseView.transform, "HouseSubView");
            foreach (HouseCategory category in new[] { HouseCategory.Request, HouseCategory.Ours, HouseCategory.Event })
            {
                houseSubView.houseDataList.Add(new HouseSubView.HouseData { houseCategory = category, uiCanvas = AddPart<Canvas>(houseSubView.transform, category + "Canvas") });
            }
            houseContext = new HouseLogicContext(houseGame, houseView, new HouseGameAI { gardenAi = context.Ai, WatchAd = context.Ai.WatchAd });
            yardContext.Ai.Initialize(yardContext);
            houseContext.Ai.Initialize(houseContext);
            ConnectYardAndHouseEvents();
            yardGame.PostInitialize(null, null);
            houseGame.PostInitialize(null);
            houseView.Initialize(houseGame);
            houseSubView.OnInitialize(houseGame, houseView);
            CreateHouseRoom(houseView, houseSubView);
            CreateMergeHudButton();
            CreateFestivalHudButtons();
            CreateHudButtons(context.View.GetSubView<HeadsUpDisplaySubView>());
            yardContext.Ai.FirstUpdate();
            houseContext.Ai.FirstUpdate();
            MetaManager.instance.skySceneManager.SkySceneChanged += OnYardPrestigeSceneChanged;
        }

        void LateUpdate()
        {
            yardContext.Ai.OnUpdate(Time.deltaTime);
            houseContext.Ai.OnUpdate(Time.deltaTime);
        }

        /// <summary>
        /// The scene's game holds the garden's player state: every BaseGame manager (not its events) is the garden's own.
        /// </summary>
        T ShareBaseGame<T>(T game) where T : BaseGame
        {
            foreach (FieldInfo field in typeof(BaseGame).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(game, field.GetValue(context.Game));
                }
            }
            return game;
        }

        /// <summary>
        /// The yard room its prefab would hold: the camera, the yard view under the yard sub view, the avatar
        /// spawns, the entrances (from the garden and the four the visitors come and go by), each decor
        /// slot's placement, the honey boxes visitors drop into (with their views), the wander area, and the yard's A* grid;
        /// the yard sub view's slot upgrade buttons follow the yard's upgrade choices, its prestige
        /// button each slot upgrade and decor change, and the yard view each decor change.
        /// </summary>
        YardGameView CreateYardRoom(YardGame yardGame)
        {
            YardGameView gameView = AddPart<YardGameView>(transform, "YardGameView");
            HeadsUpDisplaySubView hud = AddPart<HeadsUpDisplaySubView>(gameView.transform, "HeadsUpDisplaySubView");
            hud.AddButton(AddPart<ToGardenHudButton>(gameView.transform, "ToGardenHudButton"));
            hud.AddButton(AddPart<YardPrestigeHudButton>(gameView.transform, "YardPrestigeHudButton"));
            AddPart<CameraSubView>(gameView.transform, "CameraSubView").targetCamera = AddPart<Camera>(gameView.transform, "Camera");
            UnitsSubView unitsSubView = AddPart<UnitsSubView>(gameView.transform, "UnitsSubView");
            unitsSubView.unitViewPool = AddPart<GameObjectPool>(unitsSubView.transform, "UnitViewPool");
            unitsSubView.guestViewPool = AddPart<GameObjectPool>(unitsSubView.transform, "GuestViewPool");
            unitsSubView.staffViewPool = AddPart<GameObjectPool>(unitsSubView.transform, "StaffViewPool");
            YardSubView subView = AddPart<YardSubView>(gameView.transform, "YardSubView");
            subView.roomParent = subView.transform;
            subView.decorUpgradeButtonPool = AddPart<UIObjectPool>(subView.transform, "DecorUpgradeButtonPool");
            YardTemplate yardTemplate = YardTemplate.GetById(yardGame.yardTemplateId);
            YardView yardView = subView.YardView = yardTemplate.yardPrefab.Instantiate<YardView>();
            yardView.transform.SetParent(subView.roomParent, false);
            yardView.transform.localPosition = new Vector3(40f, 0f, 0f);
            AddPart<PlacementPt>(yardView.transform, "PlacementAvatarSpawn01").transform.localPosition = new Vector3(-1f, 0f, 0f);
            AddPart<PlacementPt>(yardView.transform, "PlacementAvatarSpawn02").transform.localPosition = new Vector3(1f, 0f, 0f);
            AddPart<PlacementPt>(yardView.transform, "PlacementEntrance").transform.localPosition = new Vector3(0f, -1f, 0f);
            AddPart<PlacementPt>(yardView.transform, "PlacementEntranceLeft01").transform.localPosition = new Vector3(-7f, 0f, 0f);
            AddPart<PlacementPt>(yardView.transform, "PlacementEntranceLeft02").transform.localPosition = new Vector3(-7f, 2f, 0f);
            AddPart<PlacementPt>(yardView.transform, "PlacementEntranceRight01").transform.localPosition = new Vector3(7f, 0f, 0f);
            AddPart<PlacementPt>(yardView.transform, "PlacementEntranceRight02").transform.localPosition = new Vector3(7f, 2f, 0f);
            for (int i = 0; i < yardTemplate.decorSlotIds.Length; i++)
            {
                AddPart<PlacementPt>(yardView.transform, DecorSlotTemplate.GetById(yardTemplate.decorSlotIds[i]).placementId).transform.localPosition = new Vector3(-5f + i * 3f, 3f, 0f);
            }
            PlacementSet dropHoneySet = AddPart<PlacementSet>(yardView.transform, "PlacementSetDropHoney");
            dropHoneySet.setPlacements = Array.ConvertAll(yardTemplate.itemBoxDefs, itemBoxDef => AddPart<PlacementPt>(dropHoneySet.transform, itemBoxDef.placementId));
            GameObject wanderArea = AddPart<BoxCollider2D>(yardView.transform, "AIWanderArea").gameObject;
            wanderArea.layer = LayerMask.NameToLayer("AIWander");
            wanderArea.GetComponent<BoxCollider2D>().size = new Vector2(12f, 3f);
            gameView.astarPathGraphName = "YardGraph";
            GridGraph gridGraph = (GridGraph)AstarPath.active.data.AddGraph(typeof(GridGraph));
            gridGraph.name = gameView.astarPathGraphName;
            gridGraph.center = new Vector3(40f, 1f, 0f);
            gridGraph.SetDimensions(16, 5, 1f);
            foreach (PlacementPt placementPt in yardView.GetComponentsInChildren<PlacementPt>())
            {
                placementPt.placementId = placementPt.name;
            }
            yardView.Initialize(yardGame, gameView, yardGame.yardTemplateId);
            yardView.PostInitialize();
            AddYardItemBoxes(yardGame, gameView, yardView, yardTemplate);
            hud.GetButton<YardPrestigeHudButton>().OnInitialize(yardGame, gameView);
            yardGame.ModelEventDecorSlotUpgraded += hud.GetButton<YardPrestigeHudButton>().OnModelEventDecorSlotUpgraded;
            yardGame.ModelEventDecorUpdated += yardView.OnModelEventDecorUpdated;
            yardGame.ModelEventDecorUpdated += hud.GetButton<YardPrestigeHudButton>().OnModelEventDecorUpdated;
            subView.Join(yardGame, gameView);
            yardGame.ModelEventDecorUpgradeChoiceChanged += subView.OnModelEventDecorUpgradeChoiceChanged;
            return gameView;
        }

        static T AddPart<T>(Transform parent, string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(parent, false);
            return part.AddComponent<T>();
        }

        /// <summary>
        /// As ConnectEvents, for the yard's and the house's games and views and their dispatch tables.
        /// A house model event that only the garden's table lists (the festival the house switches)
        /// runs the garden's handler with the garden's context. The garden view's request for the decor
        /// shop (its guest's tap), which only the house's table lists, goes on to the house view. The
        /// house shows the garden's store, so the store's updates and purchases reach the house's views;
        /// the yard spends the garden's resources, so their updates reach the yard's views, and the
        /// yard's and the house's own updates refresh the garden's counter of that resource (not the
        /// garden's handlers).
        /// </summary>
        void ConnectYardAndHouseEvents()
        {
            ConnectEventFields(nameof(ConnectYardOrHouseEvent), yardContext.Game, yardContext.View, houseContext.Game, houseContext.View);
            context.View.ViewEventDecorShopOverlayOpen += eventData => houseContext.View.ViewEventDecorShopOverlayOpen?.Invoke(eventData);
            context.Game.ModelEventSkyStoreUpdated += eventData => houseContext.Game.ModelEventSkyStoreUpdated?.Invoke(eventData);
            context.Game.ModelEventSkyStorePurchased += eventData => houseContext.Game.ModelEventSkyStorePurchased?.Invoke(eventData);
            context.Game.ModelEventResourceUpdated += eventData => yardContext.Game.ModelEventResourceUpdated?.Invoke(eventData);
            void RefreshGardenCounter(ModelEventResourceUpdatedData eventData) => context.View.GetSubView<ResourcesSubView>().GetResourceView(eventData.specType)?.Initialize(context.Game, context.View);
            yardContext.Game.ModelEventResourceUpdated += RefreshGardenCounter;
            houseContext.Game.ModelEventResourceUpdated += RefreshGardenCounter;
        }

        void ConnectYardOrHouseEvent<T>(object owner, FieldInfo field) where T : EventData
        {
            Action<T> onEvent = null;
            if (owner == yardContext.View && YardViewEventAIHandler.IsHandled(typeof(T)))
            {
                onEvent = eventData => YardViewEventAIHandler.GetAndExecute(yardContext, eventData);
            }
            if (owner == yardContext.Game && YardModelEventAIHandler.IsHandled(typeof(T)))
            {
                onEvent = eventData => YardModelEventAIHandler.GetAndExecute(yardContext, eventData);
            }
            if (owner == yardContext.Game && YardModelEventViewHandler.IsHandled(typeof(T)))
            {
                onEvent += eventData => yardContext.View.StartCoroutine(YardModelEventViewHandler.GetAndPlay(yardContext.Game, yardContext.View, eventData));
            }
            if (owner == houseContext.View && HouseViewEventAIHandler.IsHandled(typeof(T)))
            {
                onEvent = eventData => HouseViewEventAIHandler.GetAndExecute(houseContext, eventData);
            }
            if (owner == houseContext.Game && ModelEventHouseAIHandler.IsHandled(typeof(T)))
            {
                onEvent = eventData => ModelEventHouseAIHandler.GetAndExecute(houseContext, eventData);
            }
            if (owner == houseContext.Game && !ModelEventHouseAIHandler.IsHandled(typeof(T)) && ModelEventGardenAIHandler.IsHandled(typeof(T)))
            {
                onEvent = eventData => ModelEventGardenAIHandler.GetAndExecute(context, eventData);
            }
            if (owner == houseContext.Game && HouseModelEventViewHandler.IsHandled(typeof(T)))
            {
                onEvent += eventData => houseContext.View.StartCoroutine(HouseModelEventViewHandler.GetAndPlay(houseContext.Game, houseContext.View, eventData));
            }
            if (onEvent != null)
            {
                field.SetValue(owner, (Action<T>)field.GetValue(owner) + onEvent);
            }
        }
    }
}
