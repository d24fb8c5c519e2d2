/*
 * Builds the garden scene in Unity's order. Awake registers templates, then creates the GardenGame
 * with its floors, the view object and room, and the HUD object with its to-house button. It then
 * creates the GardenLogicContext, whose AI is initialized before events are connected. Start
 * builds the room, the yard and the house, and hooks scene changes. Each Update ticks the garden
 * AI and then the guides with the garden, yard and house contexts, and resuming from a pause tells
 * the AI.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.Core
{
    /// <summary>
    /// The garden scene's root: creates the garden's model, view and AI controller, and ticks the
    /// AI every frame.
    /// </summary>
    public partial class GardenGameManager : MonoBehaviour
    {
        /// <summary>
        /// Set once in Awake; Update and the HUD code read it, so it is null before Awake runs.
        /// </summary>
        public GardenLogicContext context { get; private set; }

        void Awake()
        {
            GameObject viewObject = new GameObject("GardenGameView");
            // worldPositionStays is false, so the view keeps its local transform under the
            // manager.
            viewObject.transform.SetParent(transform, false);
            // Registered first, so the template lookups further down can find the start garden.
            GardenStartTemplates.Register();
            // The null-conditional operator leaves store null when MetaManager.instance is null,
            // and the store and account wiring below is then skipped.
            SkyStoreSubManager store = MetaManager.instance?.gameObject.AddComponent<SkyStoreSubManager>();
            GardenGame game = new GardenGame();
            if (store != null)
            {
                store.Game = game;
                MetaManager.instance.GetSubManager<Miraren.Account.PlayerAuxSubManager>().playerMailbox = game.mailboxManager;
                MetaManager.instance.GetSubManager<Miraren.Account.PlayerAuxSubManager>().playerName = game.auxNameManager;
            }
            // Idle stats are initialized before the floors are built from the start template.
            game.idleStatsManager.Init();
            game.InitFloors(GardenTemplate.GetGardenTemplateById(GardenStartTemplates.GARDEN_TEMPLATE_ID));
            GardenGameView gameView = viewObject.AddComponent<GardenGameView>();
            // The room is built from game.gardenTemplateId as read after InitFloors, not from the
            // start id used above.
            CreateGardenRoom(gameView, GardenTemplate.GetGardenTemplateById(game.gardenTemplateId));
            GameObject hudObject = new GameObject("HeadsUpDisplaySubView");
            hudObject.transform.SetParent(viewObject.transform, false);
            hudObject.AddComponent<HeadsUpDisplaySubView>();
            // The to-house button object is placed under the HUD here, so the HUD setup can later
            // fetch it rather than create it.
            GameObject toHouseObject = new GameObject("ToHouseHudButton");
            toHouseObject.transform.SetParent(hudObject.transform, false);
            toHouseObject.AddComponent<ToHouseHudButton>();
            GardenMetaSubViews.Create(global::MetaManager.MetaView);
            if (global::MetaManager.MetaView != null)
            {
                Miraren.Audio.MusicPlaylistStart.Create(transform, global::MetaManager.MetaView.GetSubView<Miraren.Audio.AudioSubView>());
            }
            // The context is made only after the game and view exist. The AI receives it in
            // Initialize before the view gets its model and before events are connected.
            context = new GardenLogicContext(game, gameView, new GardenGameAI());
            context.Ai.Initialize(context);
            gameView.gameModel = game;
            ConnectEvents();
            SkyDebug.Log("[GardenGameManager].Awake garden created: " + game.gardenTemplateId + " with " + game.floorManager.floors.Count + " floors");
        }

        void Start()
        {
            BuildGardenRoom();
            CreateYardAndHouse();
            ConnectGameViewStateChanges();
            MetaManager.instance.skySceneManager.SkySceneChanged += OnSkySceneChanged;
        }

        /// <summary>
        /// Runs the guides (tutorials and popups) over the garden, yard and house.
        /// </summary>
        public GuideAI guideAI { get; } = new GuideAI();

        void Update()
        {
            context.Ai.OnUpdate(context, Time.deltaTime);
            // The guides run after the garden AI in the same frame and also see the yard and house
            // contexts.
            guideAI.OnUpdate(context, yardContext, houseContext, Time.deltaTime);
        }

        void OnApplicationPause(bool isPaused)
        {
            // Only a resume, when isPaused is false, reaches the AI; pausing does nothing here.
            if (!isPaused)
                context.Ai.OnApplicationResume();
        }
    }
}
