/*
 * Binds the Egypt race event to EgyptLootboxTemplate; asset and title names derive from "Egypt".
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI {

	public class RaceEgyptLiveEventController : RaceLiveEventControllerAutoDefine {

		public RaceEgyptLiveEventController() : base("Egypt", LiveEventType.Egypt, "EgyptLootboxTemplate") {
		}
	}
}
