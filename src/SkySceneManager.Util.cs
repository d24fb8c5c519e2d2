namespace Miraren
{
    public partial class SkySceneManager
    {
        /// <summary>
        /// The scene the game is in now, as SetSkyScene last switched to it.
        /// </summary>
        public SkyScene GetCurrentSkyScene() => curSkyScene;
    }
}
