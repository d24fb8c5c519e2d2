namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The cafe's fixed settings (Miraren.CoreGameSettings) under the name some cafe and loot files qualify them with.
    /// </summary>
    public class CoreGameSettings : Miraren.CoreGameSettings
    {
    }
}
