/*
 * Binds the Demon race event to DemonLootboxTemplate; asset and title names derive from "Demon".
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI {

	public class RaceDemonLiveEventController : RaceLiveEventControllerAutoDefine {

		public RaceDemonLiveEventController() : base("Demon", LiveEventType.Demon, "DemonLootboxTemplate") {
		}
	}
}
