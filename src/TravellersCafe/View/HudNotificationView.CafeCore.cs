using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class HudNotificationView
    {
        /// <summary>
        /// A notice that is not locked.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, string id, long endTime)
        {
            Initialize(game, gameView, id, endTime, false);
        }
    }
}
