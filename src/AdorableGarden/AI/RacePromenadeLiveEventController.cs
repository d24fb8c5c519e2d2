/*
 * Binds the Promenade race event to PromenadeLootboxTemplate; asset and title names derive from
 * "Promenade".
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI {

	public class RacePromenadeLiveEventController : RaceLiveEventControllerAutoDefine {

		public RacePromenadeLiveEventController() : base("Promenade", LiveEventType.Promenade, "PromenadeLootboxTemplate") {
		}
	}
}
