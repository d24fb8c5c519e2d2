namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The cafe's fixed settings (Miraren.CoreGameSettings) under the name some cafe and loot files qualify them with.
    /// </summary>
    public class CoreGameSettings : Miraren.CoreGameSettings
    {
        /// <summary>
        /// The one settings object (made as this class, so both names reach it).
        /// </summary>
        public static new CoreGameSettings GetSettings()
        {
            return (CoreGameSettings)Miraren.CoreGameSettings.GetSettings();
        }
    }
}
