/*
 * Builds the cafe scene once in Awake, in a fixed order: templates and audio, the CoreGame model
 * with its starting unlocks, the pathfinding grid, the view tree, the room camera, then the AI
 * with its sub-controllers. ConnectEvents then uses reflection to wire each public Action field of
 * an EventData type on CoreGame and CoreGameView to the AI and view handlers. After that the
 * starting staff and event sub-controllers are added and the game is flagged initialized. From
 * then on Update drives the AI every frame.
 */
using System;
using System.Reflection;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// The cafe scene's root: it makes the cafe's model (a new player's cafe: the cafe room's first decors built, and its first dish), its
    /// view (a view per room, the room camera with its direction buttons) and its AI, and ticks the AI every frame.
    /// </summary>
    public partial class CoreGameScene : MonoBehaviour
    {
        public CoreGame game { get; private set; }
        public CoreGameView view { get; private set; }
        public CoreGameAI ai { get; private set; }

        void Awake()
        {
            // Runs first in Awake, before the template data read below through DecorSlotData,
            // CafeRecipeData and RoomData.
            CafeStartTemplates.Register();
            // If MetaManager.instance is null, the whole chain yields null, so no audio component
            // or music playlist is made and the rest of Awake still runs.
            AudioSubManager audio = MetaManager.instance?.gameObject.AddComponent<AudioSubManager>();
            if (audio != null)
            {
                Miraren.Audio.MusicPlaylistStart.Create(transform, audio);
            }
            // The seed is drawn from 0 up to int.MaxValue - 1, since Unity's integer Random.Range
            // excludes its upper bound.
            game = new CoreGame(UnityEngine.Random.Range(0, int.MaxValue));
            foreach (DecorSlotData slotData in DecorSlotData.GetAll())
            {
                // Only the cafe room opens, without the tables and the slots its tutorials have the player build; the
                // other rooms stay locked until the player unlocks them.
                if (slotData.roomTemplateId == CoreGameSettings.GetSettings().cafeRoomId && !slotData.isUpgradeable && !slotData.templateId.StartsWith("CafeTable"))
                {
                    // Each opened slot gets the first decor in its list, so every matching slot
                    // needs at least one entry in decorTemplateIds.
                    game.GetDecorSlot(slotData.templateId).UnlockDecor(slotData.decorTemplateIds[0]);
                }
            }
            // The dish the first guest orders.
            game.UnlockRecipe(CafeRecipeData.GetAllRecipes()[0].templateId);
            AddWalkGrid();
            view = new GameObject("CoreGameView").AddComponent<CoreGameView>();
            view.transform.SetParent(transform, false);
            view.game = game;
            // A Canvas created under the view. The HUD, tutorial, loot, tooltip and units
            // sub-views are parented to it, while RoomsSubView sits directly under the view
            // instead.
            view.uiParent = new GameObject("UI").AddComponent<Canvas>().transform;
            view.uiParent.SetParent(view.transform, false);
            new GameObject("TutorialSubView").AddComponent<TutorialSubView>().transform.SetParent(view.uiParent, false);
            new GameObject("LootGainSubView").AddComponent<LootGainSubView>().transform.SetParent(view.uiParent, false);
            new GameObject("TooltipSubView").AddComponent<TooltipSubView>().transform.SetParent(view.uiParent, false);
            AddHeadsUpDisplay();
            RoomsSubView roomsSubView = new GameObject("RoomsSubView").AddComponent<RoomsSubView>();
            roomsSubView.transform.SetParent(view.transform, false);
            new GameObject("UnitsSubView").AddComponent<UnitsSubView>().transform.SetParent(view.uiParent, false);
            // One RoomView per model room, named after the room's templateId. Each is parented
            // under RoomsSubView before Init receives the game and its room.
            foreach (Room room in game.GetRooms())
            {
                RoomView roomView = new GameObject(room.templateId).AddComponent<RoomView>();
                roomView.transform.SetParent(roomsSubView.transform, false);
                roomView.Init(game, room);
            }
            RoomCameraScroller roomScroller = new GameObject("RoomCameraScroller").AddComponent<RoomCameraScroller>();
            roomScroller.transform.SetParent(view.transform, false);
            roomScroller.roomCamera = roomScroller.gameObject.AddComponent<Camera>();
            // The MainCamera tag is what Unity's Camera.main looks for, so this scroller's camera
            // becomes the scene's main camera.
            roomScroller.gameObject.tag = "MainCamera";
            BlankPrefabParts.Add(roomScroller);
            roomsSubView.roomScroller = roomScroller;
            roomScroller.Initialize(game, view);
            // The AI gets the model, the view and its action manager. The sub-controllers are
            // added in this order, with the tutorial AI that the AI already owns added last.
            ai = new CoreGameAI(game, view, new AIActionManagerCore());
            ai.aiCoreGame = new AIDispatchCoreGame();
            ai.AddSubController(new AdsAISubController());
            ai.AddSubController(new TreasureHuntSubController());
            ai.AddSubController(new QuestSubController());
            ai.AddSubController(new GeneralStoreSubController());
            ai.AddSubController(new BattlePassAISubController());
            ai.AddSubController(new SpecialUnitSubController());
            ai.AddSubController(new SanctuaryAISubController());
            ai.AddSubController(new SanctuaryPotAISubController());
            ai.AddSubController(new SanctuaryEggAISubController());
            ai.AddSubController(new SanctuaryFairyAISubController());
            ai.AddSubController(new StoryBeatAISubController());
            ai.AddSubController(new PromoteSubController());
            ai.AddSubController(ai.tutorialAI);
            // Must follow the creation of game, view and ai. It sets fields on the first two by
            // reflection, and its handlers read ai.context whenever an event fires.
            ConnectEvents();
            // These run after ConnectEvents, so any event raised from here on already reaches its
            // AI and view handlers.
            HireStartingStaff();
            AddEventsSubControllers();
            InitializeHeadsUpDisplay();
            game.isInitialized = true;
            SkyDebug.Log("[CoreGameScene].Awake cafe ready with " + game.GetRooms().Count + " rooms");
        }

        /// <summary>
        /// The view's events run their AI handlers; each model event runs its AI handler and plays its view handler
        /// (those it has).
        /// </summary>
        void ConnectEvents()
        {
            // Only public fields are scanned, so an event kept in a property or declared with the
            // event keyword is not wired. View fields must also start with ViewEvent; model fields
            // need no name prefix.
            ViewEventAIHandlerManager viewEventHandlers = new ViewEventAIHandlerManagerCore();
            // ConnectViewEvent is private and generic, so it is found with NonPublic | Instance
            // and closed over each field's event type below. For example, a field typed
            // Action<ViewEventStaffUnlockedData> becomes a call to
            // ConnectViewEvent<ViewEventStaffUnlockedData>.
            MethodInfo connectView = typeof(CoreGameScene).GetMethod(nameof(ConnectViewEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo field in typeof(CoreGameView).GetFields())
            {
                Type type = field.FieldType;
                if (field.Name.StartsWith("ViewEvent") && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Action<>) && typeof(EventData).IsAssignableFrom(type.GetGenericArguments()[0]))
                {
                    connectView.MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(this, new object[] { field, viewEventHandlers });
                }
            }
            ModelEventAIHandlerManagerCore modelEventHandlers = new ModelEventAIHandlerManagerCore();
            MethodInfo connect = typeof(CoreGameScene).GetMethod(nameof(ConnectModelEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo field in typeof(CoreGame).GetFields())
            {
                Type type = field.FieldType;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Action<>) && typeof(EventData).IsAssignableFrom(type.GetGenericArguments()[0]))
                {
                    connect.MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(this, new object[] { field, modelEventHandlers });
                }
            }
        }

        /// <summary>
        /// Each view event the view raises (ViewEventRaised, or its own named Action such as ViewEventUnitClicked)
        /// runs its AI handler.
        /// </summary>
        void ConnectViewEvent<T>(FieldInfo field, ViewEventAIHandlerManager viewEventHandlers) where T : EventData
        {
            // ai.context is read when the event fires, not when the handler is connected.
            Action<T> onEvent = eventData => viewEventHandlers.Execute(ai.context, eventData);
            // Combined with whatever the field already holds, so earlier subscribers keep running.
            // Each call appends one more handler, so connecting twice would run it twice.
            field.SetValue(view, (Action<T>)field.GetValue(view) + onEvent);
        }

        /// <summary>
        /// Appends a handler to one CoreGame event field. The handler runs the AI handler first,
        /// then the view's OnModelEvent, each only if that side handles T.
        /// </summary>
        void ConnectModelEvent<T>(FieldInfo field, ModelEventAIHandlerManagerCore modelEventHandlers) where T : EventData
        {
            // Both checks are made once, at connect time, so a handler registered for T afterwards
            // is not reached through this field. If neither side handles T, the appended handler
            // does nothing.
            bool isAIHandled = modelEventHandlers.IsHandled(typeof(T));
            bool isViewHandled = ModelEventViewHandler.IsHandled(typeof(T));
            Action<T> onEvent = eventData =>
            {
                if (isAIHandled)
                {
                    modelEventHandlers.Execute(ai.context, eventData);
                }
                if (isViewHandled)
                {
                    view.OnModelEvent(eventData);
                }
            };
            field.SetValue(game, (Action<T>)field.GetValue(game) + onEvent);
        }

        /// <summary>
        /// The HUD under the UI, with its notice anchors, the parent of its hidden loot receivers and the guided task
        /// button (its own Button, whose tap goes to its click).
        /// </summary>
        void AddHeadsUpDisplay()
        {
            // Parented to the UI canvas. Each anchor, the hidden resources parent and the task
            // button is an empty child GameObject made by AddChild.
            HeadsUpDisplaySubView hud = new GameObject("HeadsUpDisplaySubView").AddComponent<HeadsUpDisplaySubView>();
            hud.transform.SetParent(view.uiParent, false);
            hud.gameObject.AddComponent<Animator>();
            hud.anchorOfferPopupNotify = AddChild<UIAnchor>(hud.transform, "AnchorOfferPopupNotify");
            hud.anchorLiveEventNotify = AddChild<UIAnchor>(hud.transform, "AnchorLiveEventNotify");
            hud.anchorBuffNotify = AddChild<UIAnchor>(hud.transform, "AnchorBuffNotify");
            hud.anchorNotification = AddChild<UIAnchor>(hud.transform, "AnchorNotification");
            hud.hiddenResourcesParent = AddChild<Transform>(hud.transform, "HiddenResources");
            hud.guidedTaskButton = AddChild<GuidedTaskButtonView>(hud.transform, "GuidedTaskButton");
            hud.guidedTaskButton.gameObject.AddComponent<Button>().onClick.AddListener(hud.guidedTaskButton.OnButtonClick);
        }

        /// <summary>
        /// Makes an empty child with the given name under parent and returns its T. For Transform,
        /// which every GameObject already has, GetComponent returns the existing one; AddComponent
        /// is used for other types.
        /// </summary>
        static T AddChild<T>(Transform parent, string name) where T : Component
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent, false);
            return child.GetComponent<T>() ?? child.AddComponent<T>();
        }

        /// <summary>
        /// A walkable grid of 1-unit cells over all the rooms, for the units' paths.
        /// </summary>
        void AddWalkGrid()
        {
            // Starts at opposite extremes so that the first room sets both corners.
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
            Vector2 max = new Vector2(float.MinValue, float.MinValue);
            foreach (RoomData room in RoomData.GetAll())
            {
                // Example: a room at origin (0,0) with size (10,6) and one at origin (10,0) with
                // size (8,6) give min (0,0) and max (18,6). The grid is then centred at (9,3) with
                // 18 by 6 nodes.
                Vector2 end = room.worldOrigin + room.size;
                min = new Vector2(Mathf.Min(min.x, room.worldOrigin.x), Mathf.Min(min.y, room.worldOrigin.y));
                max = new Vector2(Mathf.Max(max.x, end.x), Mathf.Max(max.y, end.y));
            }
            AstarPath astar = gameObject.AddComponent<AstarPath>();
            GridGraph grid = (GridGraph)astar.data.AddGraph(typeof(GridGraph));
            grid.center = (min + max) * 0.5f;
            // Non-whole extents round up. For example, a 17.5-unit span gets 18 one-unit nodes, so
            // the grid reaches past every room's edge.
            grid.SetDimensions(Mathf.CeilToInt(max.x - min.x), Mathf.CeilToInt(max.y - min.y), 1f);
            grid.Scan();
        }

        void Update()
        {
            // ai is assigned in Awake, which Unity runs before the first Update. The AI advances
            // by Time.deltaTime each frame.
            ai.OnUpdate(Time.deltaTime);
        }

        void OnApplicationPause(bool isPaused)
        {
            ai.OnApplicationPause(isPaused);
        }
    }
}
