/*
 * Passes a name change, together with this controller and its garden context, to
 * SettingsGardenAISubControllerExt, which answers through the callback.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Player settings: name change (SettingsGardenAISubControllerExt).
    /// </summary>
    public partial class SettingsAISubController : GardenAISubController
    {
        public void NameChange(string newName, System.Action<string> callback) => SettingsGardenAISubControllerExt.NameChange(this, context, newName, callback);
    }
}
