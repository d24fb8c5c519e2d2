/*
 * Binds the DragonFox race event to DragonFoxLootboxTemplate; asset and title names derive from
 * "DragonFox".
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI {

	public class RaceDragonFoxLiveEventController : RaceLiveEventControllerAutoDefine {

		public RaceDragonFoxLiveEventController() : base("DragonFox", LiveEventType.DragonFox, "DragonFoxLootboxTemplate") {
		}
	}
}
