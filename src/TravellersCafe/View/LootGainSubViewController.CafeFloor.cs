using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public static partial class LootGainSubViewController
    {
        /// <summary>
        /// The overlay, then the fly-ups, with one callback once the fly-ups are done (the story's rewards).
        /// </summary>
        public static IEnumerator PlayLootGainOverlayThenFlyUp(CoreGame game, CoreGameView gameView, LootGainSubView subView, IEnumerable<LootData.Chest> chests, ResourceManager postResourceManager, LootGainSubView.LootGainOverlayOptions overlayOptions, LootGainSubView.FlyupOptions flyupOptions,
                                                               System.Action doneCallback)
        {
            return PlayLootGainOverlayThenFlyUp(game, gameView, subView, chests, postResourceManager, overlayOptions, flyupOptions, null, doneCallback);
        }
    }
}
