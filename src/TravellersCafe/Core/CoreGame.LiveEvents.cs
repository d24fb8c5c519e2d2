using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        public LiveEventManager liveEventManager = new LiveEventManager();
    }
}
