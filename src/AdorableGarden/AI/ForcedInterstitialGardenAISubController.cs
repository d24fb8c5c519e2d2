using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Forced full-screen ad timing.
    /// </summary>
    public class ForcedInterstitialGardenAISubController : AISubController
    {
        public float secTillForcedInterstitial = float.MaxValue;
        /// <summary>
        /// Seconds left of the activity window a tap refills.
        /// </summary>
        public float activeSecLeft = -1f;
        public float finalCountdown = float.MaxValue;

        public override void FirstUpdate() => ForcedInterstitialGardenAISubControllerExt.OnFirstUpdate(this, (GardenLogicContext)context);
        public override void OnUpdate(float deltaTime) => ForcedInterstitialGardenAISubControllerExt.OnUpdate(this, (GardenLogicContext)context, deltaTime);
        public override void OnUpdateFourFPS(float deltaTime) => ForcedInterstitialGardenAISubControllerExt.OnUpdateFourFPS(this, (GardenLogicContext)context, deltaTime);
        public void OnAdView(ModelEventAdViewSuccess modelEvent) => ForcedInterstitialGardenAISubControllerExt.OnAdView(this, (GardenLogicContext)context, modelEvent);
        public void OnModelEventPurchased(ModelEventSkyStorePurchasedData purchaseEvent) => ForcedInterstitialGardenAISubControllerExt.OnModelEventPurchased(this, (GardenLogicContext)context, purchaseEvent);
    }
}
