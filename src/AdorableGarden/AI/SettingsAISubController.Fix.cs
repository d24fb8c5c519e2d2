namespace Miraren.AdorableGarden.AI
{
    public partial class SettingsAISubController
    {
        /// <summary>
        /// Stores whether the game may vibrate in the garden's settings.
        /// </summary>
        public void SetIsHaveVibration(bool isOn)
        {
            context.Game.settingsManager.isVibrate = isOn;
        }
    }
}
