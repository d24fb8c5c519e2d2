namespace Miraren.TravellersCafe.AI
{
    public abstract partial class SkyLiveEventGachaController
    {
        /// <summary>
        /// How long the event overlay must stay unseen before the softer conditions raise its alert.
        /// </summary>
        public const long SECS_IN_12_HOURS = 12 * 60 * 60;
    }
}
