/*
 * Launches loot icons toward a receiver. The serialized fields tune the sprite pool, the sprite
 * cap and the speed and acceleration ranges. Every send overload forwards to LootFlyUpSenderExt,
 * which does the work.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Sends swarms of loot icons to a receiver; LootFlyUpSenderExt holds its logic.
    /// </summary>
    public class LootFlyUpSender : MonoBehaviour
    {
        public UIObjectPool lootSpritePool;
        /// <summary>
        /// Defaults to 10 unless overridden in the inspector.
        /// </summary>
        public int maxSpriteCount = 10;
        /// <summary>
        /// The min and max pairs bound the start speed and the acceleration. speedMax caps the
        /// speed, and distToAccelPower is read by the extension.
        /// </summary>
        public float startSpeedMin;
        public float startSpeedMax;
        public float speedMax;
        public float accelMin;
        public float accelMax;
        public float distToAccelPower;

        /// <summary>
        /// Sends loot with no count given.
        /// </summary>
        public void SendLoot(SpecType specType, Vector2 fromScreenPos, LootFlyUpReceiver receiver, Transform parent) =>
            LootFlyUpSenderExt.SendLoot(this, specType, fromScreenPos, receiver, parent);

        /// <summary>
        /// Same as above, but with an IdleNum drop count passed on.
        /// </summary>
        public void SendLoot(SpecType specType, IdleNum dropCount, Vector2 fromScreenPos, LootFlyUpReceiver receiver, Transform parent) =>
            LootFlyUpSenderExt.SendLoot(this, specType, dropCount, fromScreenPos, receiver, parent);

        /// <summary>
        /// The only overload that takes a game and game view. The chest's contents decide what is
        /// sent.
        /// </summary>
        public void SendLootByChest(BaseGame game, BaseGameView gameView, LootChest chest, Vector2 fromScreenPos, LootFlyUpReceiver receiver, Transform parent) =>
            LootFlyUpSenderExt.SendLootByChest(this, game, gameView, chest, fromScreenPos, receiver, parent);
    }
}
