using System;

namespace Miraren.TravellersCafe.View
{
    public partial class UIResourceView
    {
        /// <summary>
        /// Shows resourceCount as of eventTime (a resync from the model: no gain is animated for an older count).
        /// </summary>
        public UIResource UpdateResource(long resourceCount, DateTimeOffset eventTime) =>
            UIResourceViewController.UpdateResource(game, GameView, this, resourceCount, eventTime);
    }
}
