/*
 * Binds the PastelGoth race event to PastelGothLootboxTemplate; asset and title names derive from
 * "PastelGoth".
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI {

	public class RacePastelGothLiveEventController : RaceLiveEventControllerAutoDefine {

		public RacePastelGothLiveEventController() : base("PastelGoth", LiveEventType.PastelGoth, "PastelGothLootboxTemplate") {
		}
	}
}
