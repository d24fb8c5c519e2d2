/*
 * Binds the Circus race event to CircusLootboxTemplate; asset and title names derive from
 * "Circus".
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI {

	public class RaceCircusLiveEventController : RaceLiveEventControllerAutoDefine {

		public RaceCircusLiveEventController() : base("Circus", LiveEventType.Circus, "CircusLootboxTemplate") {
		}
	}
}
