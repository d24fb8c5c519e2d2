namespace Miraren
{
    public partial class SettingsManager
    {
        /// <summary>
        /// Whether the phone vibrates on game events; on until the player turns it off.
        /// </summary>
        public bool isVibrate = true;
    }
}
