namespace Miraren
{
    /// <summary>
    /// The scenes the game switches between.
    /// </summary>
    public enum SkyScene
    {
        SCENE_BOOT,
        SCENE_LOBBY,
        Garden,
        GardenGame,
        Yard,
        DrDee,
    }
}
