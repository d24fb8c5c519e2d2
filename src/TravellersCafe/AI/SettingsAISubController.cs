namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Player settings the AI changes on request (the CCPA opt-out).
    /// </summary>
    public class SettingsAISubController : CoreGameAISubController
    {
        public void SetIsCCPAOptOut(bool isOptOut) => SettingsAISubControllerExtension.SetIsCCPAOptOut(this, context, isOptOut);
    }
}
