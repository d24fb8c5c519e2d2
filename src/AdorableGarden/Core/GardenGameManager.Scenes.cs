namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// A switch to a scene this root holds, by scene: the garden reloaded after a garden prestige
        /// keeps its model here (nothing saves it to load again), so the reload ends the prestige's
        /// loading screen, and the prestige ceremony starts once nothing loads.
        /// </summary>
        void OnSkySceneChanged(SkyScene skyScene)
        {
            switch (skyScene)
            {
                case SkyScene.GardenGame:
                    MetaManager.instance.skySceneManager.LoadingEnd("PRESTIGE-MOVE");
                    MetaManager.instance.skySceneManager.LoadingEnd("PRESTIGE-RENOVATE");
                    break;
            }
        }
    }
}
