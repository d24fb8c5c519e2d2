/*
 * Binds the Nymph race event to NymphLootboxTemplate; asset and title names derive from "Nymph".
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI {

	public class RaceNymphLiveEventController : RaceLiveEventControllerAutoDefine {

		public RaceNymphLiveEventController() : base("Nymph", LiveEventType.Nymph, "NymphLootboxTemplate") {
		}
	}
}
