using System;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The one-name fly-up calls the events, buffs and resource handler make: a chest's loot or a spec
    /// type's gain, each handed to the by-chest or by-spec-type flight.
    /// </summary>
    public partial class LootGainSubView
    {
        public partial struct FlyupOptions
        {
            /// <summary>
            /// Icons fly from worldPosition to optionalReceiver (null: the spec type's receiver) or
            /// endWorldPosition, with optLootOverrideString as their text.
            /// </summary>
            public FlyupOptions(Vector2? worldPosition, LootGainReceiver optionalReceiver, Vector2? endWorldPosition = null, bool playAudio = false, bool useOneIconOnly = false, string optLootOverrideString = null, bool hideText = false)
            {
                startWorldPos = worldPosition;
                endWorldPos = endWorldPosition;
                receiver = optionalReceiver;
                this.playAudio = playAudio;
                this.useOneIconOnly = useOneIconOnly;
                this.hideText = hideText;
                overrideText = optLootOverrideString;
            }
        }

        public bool IsSupportFlyUpLootGain(LootData.Chest chest) => IsSupportFlyUpLootGainByChest(chest);

        public bool IsSupportFlyUpLootGain(SpecType specType) => IsSupportFlyUpLootGainBySpecType(specType);

        public void PlayFlyUpLootGain(CoreGameView gameView, LootData.Chest chest, long? endQuantity = null, FlyupOptions flyupOptions = default, Action onCompleteCB = null)
            => PlayFlyUpLootGainByChest(gameView, chest, endQuantity, flyupOptions, onCompleteCB);

        public void PlayFlyUpLootGain(CoreGameView gameView, LootData.Chest chest, FlyupOptions flyupOptions, Action onCompleteCB)
            => PlayFlyUpLootGainByChest(gameView, chest, null, flyupOptions, onCompleteCB);

        public void PlayFlyUpLootGain(CoreGameView gameView, SpecType specType, long quantity, long endQuantity, FlyupOptions flyupOptions, Action onCompleteCB)
            => PlayFlyUpLootGainBySpecType(gameView, specType, quantity, endQuantity, flyupOptions, onCompleteCB);

        /// <summary>
        /// Plays the gain of one chest; with doDirectClose it skips the overlay and flies up where it can.
        /// </summary>
        public void PlayLootGain(CoreGame game, CoreGameView gameView, LootData.Chest chest, Model.ResourceManager postResourceManager, LootGainOverlayOptions overlayOptions, bool doDirectClose, FlyupOptions flyupOptions, Action onDone)
            => PlayLootGain(game, gameView, new[] { chest }, postResourceManager, overlayOptions, doDirectClose, flyupOptions, onDone);
    }
}
