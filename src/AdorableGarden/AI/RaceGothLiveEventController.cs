/*
 * Binds the Goth race event to GothLootboxTemplate; asset and title names derive from "Goth".
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI {

	public class RaceGothLiveEventController : RaceLiveEventControllerAutoDefine {

		public RaceGothLiveEventController() : base("Goth", LiveEventType.Goth, "GothLootboxTemplate") {
		}
	}
}
