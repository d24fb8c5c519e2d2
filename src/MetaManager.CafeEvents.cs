using Miraren.BattlePop.GameStateManagement;

public partial class MetaManager
{
    /// <summary>
    /// The scene's load state (null before the scene has one).
    /// </summary>
    public GameStateManager gameStateManager => GameStateManager.instance;
}
