using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The view's two event ways: a view event (the player's tap, a dialog's request) goes to ViewEventRaised,
    /// where the AI runs its handler; a model event plays on the view through the view handler manager.
    /// </summary>
    public partial class CoreGameView
    {
        public Action<EventData> ViewEventRaised;
        public ModelEventViewHandlerManager modelEventViewHandlerManager = new ModelEventViewHandlerManagerCore();
        /// <summary>
        /// The model this view shows (set by the scene).
        /// </summary>
        public CoreGame game;

        public void OnViewEvent(EventData eventData)
        {
            if (ViewEventRaised == null)
            {
                SkyDebug.LogError("[CoreGameView].OnViewEvent nobody handles " + eventData.GetType().Name);
                return;
            }
            ViewEventRaised(eventData);
        }

        /// <summary>
        /// Plays the model event's view handler as a coroutine of this view.
        /// </summary>
        public void OnModelEvent(EventData eventData)
        {
            StartCoroutine(modelEventViewHandlerManager.Play(this, game, eventData));
        }

        public void OnViewEventDecorTipsClaimed(DecorSlot decorSlot, bool isWatchedAd = false) => OnViewEvent(EventDataPool.instance.GetViewEventDecorTipsClaimData(decorSlot, isWatchedAd));

        public void OnViewEventSanctuaryHatchEggRequested(ViewEventSanctuaryHatchEggRequestedData eventData) => OnViewEvent(eventData);

        public void OnViewEventStaffIAPToPromote(ViewEventStaffIAPToPromoteData eventData) => OnViewEvent(eventData);

        public void OnViewEventStaffWatchAdToPromote(ViewEventStaffWatchAdToPromoteData eventData) => OnViewEvent(eventData);

        public void OnModelEventItemPickedUp(ModelEventItemPickedUpData eventData) => OnModelEvent(eventData);
    }
}
