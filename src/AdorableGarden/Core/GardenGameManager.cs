using Miraren.AdorableGarden.AI;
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
    public class GardenGameManager : MonoBehaviour
    {
        public GardenLogicContext context { get; private set; }

        void Awake()
        {
            GameObject viewObject = new GameObject("GardenGameView");
            viewObject.transform.SetParent(transform, false);
            GardenStartTemplates.Register();
            GardenGame game = new GardenGame();
            game.idleStatsManager.Init();
            game.InitFloors(GardenTemplate.GetGardenTemplateById(GardenStartTemplates.GARDEN_TEMPLATE_ID));
            context = new GardenLogicContext(game, viewObject.AddComponent<GardenGameView>(), new GardenGameAI());
            context.Ai.Initialize(context);
            SkyDebug.Log("[GardenGameManager].Awake garden created: " + game.gardenTemplateId + " with " + game.floorManager.floors.Count + " floors");
        }

        void Update()
        {
            context.Ai.OnUpdate(context, Time.deltaTime);
        }

        void OnApplicationPause(bool isPaused)
        {
            if (!isPaused)
                context.Ai.OnApplicationResume();
        }
    }
}
