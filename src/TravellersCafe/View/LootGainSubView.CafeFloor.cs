using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The gain calls the floor's features make with no done callback (special guests, treasure hunt, login
    /// rewards): one chest or a list, flown up where it can be or shown in the overlay.
    /// </summary>
    public partial class LootGainSubView
    {
        public partial struct FlyupOptions
        {
            /// <summary>
            /// Icons fly from customInitialPosition (null: the pointer) with overlayText as their text. The cafe's
            /// icons fly straight to their receiver and the loot is granted by the caller's done callback, so
            /// initialFlyDirection, onTargetReachedCallback, lootGainHandledByView and isLaterGrant change nothing.
            /// </summary>
            public FlyupOptions(Vector2? initialFlyDirection, Vector2? customInitialPosition, Action onTargetReachedCallback, bool lootGainHandledByView, bool isLaterGrant, string overlayText)
                : this(customInitialPosition, false, false, overlayText, true)
            {
            }

            /// <summary>
            /// Icons fly from worldPosition to optionalReceiver (null: the spec type's receiver). The cafe has no
            /// gem fly-up setting, so isIgnoreSpecTypeGemFlyupSetting changes nothing.
            /// </summary>
            public FlyupOptions(Vector2? worldPosition, LootGainReceiver optionalReceiver, bool isIgnoreSpecTypeGemFlyupSetting)
                : this(worldPosition, optionalReceiver)
            {
            }
        }

        public void PlayLootGain(CoreGame game, CoreGameView gameView, LootData.Chest chest, ResourceManager postResourceManager, LootGainOverlayOptions overlayOptions, bool tryFlyup, FlyupOptions flyupOptions = default)
            => PlayLootGain(game, gameView, new[] { chest }, postResourceManager, overlayOptions, tryFlyup, flyupOptions, null);

        public void PlayLootGain(CoreGame game, CoreGameView gameView, IEnumerable<LootData.Chest> chests, ResourceManager postResourceManager, LootGainOverlayOptions overlayOptions, bool tryFlyup, FlyupOptions flyupOptions)
            => PlayLootGain(game, gameView, chests, postResourceManager, overlayOptions, tryFlyup, flyupOptions, null);

        public IEnumerator PlayLootGainRoutine(CoreGame game, CoreGameView gameView, LootData.Chest chest, ResourceManager postResourceManager, LootGainOverlayOptions overlayOptions, bool tryFlyup, FlyupOptions flyupOptions = default)
            => PlayLootGainRoutine(game, gameView, new[] { chest }, postResourceManager, overlayOptions, tryFlyup, flyupOptions, null);
    }
}
