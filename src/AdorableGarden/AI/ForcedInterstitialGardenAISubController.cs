/*
 * Holds the forced ad's countdown fields and forwards its hooks, ad views and purchases to
 * ForcedInterstitialGardenAISubControllerExt. Unlike the other sub-controllers here, it also
 * overrides OnUpdate, so its Ext runs every frame as well as at four FPS.
 */
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Forced full-screen ad timing.
    /// </summary>
    public class ForcedInterstitialGardenAISubController : GardenAISubController
    {
        /// <summary>
        /// Both countdowns start at float.MaxValue, far from any real countdown's end, and
        /// activeSecLeft starts below zero.
        /// </summary>
        public float secTillForcedInterstitial = float.MaxValue;
        /// <summary>
        /// Seconds left of the activity window a tap refills.
        /// </summary>
        public float activeSecLeft = -1f;
        public float finalCountdown = float.MaxValue;

        public override void OnFirstUpdate(GardenLogicContext context) => ForcedInterstitialGardenAISubControllerExt.OnFirstUpdate(this, context);
        public override void OnUpdate(GardenLogicContext context, float deltaTime) => ForcedInterstitialGardenAISubControllerExt.OnUpdate(this, context, deltaTime);
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => ForcedInterstitialGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
        /// <summary>
        /// This and OnAdView are shaped as event handlers that take the event data, and both use
        /// the inherited context.
        /// </summary>
        public void OnAdView(ModelEventAdViewSuccess modelEvent) => ForcedInterstitialGardenAISubControllerExt.OnAdView(this, context, modelEvent);
        public void OnModelEventPurchased(ModelEventSkyStorePurchasedData purchaseEvent) => ForcedInterstitialGardenAISubControllerExt.OnModelEventPurchased(this, context, purchaseEvent);
    }
}
