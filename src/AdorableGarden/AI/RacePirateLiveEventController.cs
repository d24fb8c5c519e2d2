/*
 * Binds the Pirate race event to PirateLootboxTemplate; asset and title names derive from
 * "Pirate".
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI {

	public class RacePirateLiveEventController : RaceLiveEventControllerAutoDefine {

		public RacePirateLiveEventController() : base("Pirate", LiveEventType.Pirate, "PirateLootboxTemplate") {
		}
	}
}
