/*
 * Binds the Angel race event to AngelLootboxTemplate; asset and title names derive from "Angel".
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI {

	public class RaceAngelLiveEventController : RaceLiveEventControllerAutoDefine {

		public RaceAngelLiveEventController() : base("Angel", LiveEventType.Angel, "AngelLootboxTemplate") {
		}
	}
}
