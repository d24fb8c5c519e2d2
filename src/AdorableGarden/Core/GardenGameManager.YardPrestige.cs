using UnityEngine;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// The yard prestige's scenes (PrestigeYardAISubControllerExt.PlayPrestige): the move to the
        /// yard scene closes the prestige screen that led to it, as a scene load would, and starts the
        /// yard prestige scene's root, which renovates the yard under its own
        /// loading screen and comes back to the garden; back in the garden the move's loading screen
        /// ends, and the yard's prestige ceremony plays once nothing loads.
        /// </summary>
        void OnYardPrestigeSceneChanged(SkyScene skyScene)
        {
            if (skyScene == SkyScene.Yard)
            {
                MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetOpenedOverlay<View.YardPrestigeView>()?.RequestClose();
                new GameObject("YardPrestigeGameManager").AddComponent<YardPrestigeGameManager>();
            }
            else if (skyScene == SkyScene.Garden)
            {
                MetaManager.instance.skySceneManager.LoadingEnd("YARD-PRESTIGE-MOVE");
            }
        }
    }
}
