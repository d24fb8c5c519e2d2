using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class LootGainSender
    {
        /// <summary>
        /// Sends the icons with their count shown; onEndedIncludeMove runs once they have landed (their move included).
        /// </summary>
        public void Send(SkyAssetSprite sprite, long quantity, long? endQuantity, Vector2 startWorldPos, Vector2 endWorldPos, System.Func<LootGainReceiver> receiverGetter,
                         bool useOneIconOnly, System.Action onEndedIncludeMove)
        {
            Send(sprite, quantity, endQuantity, startWorldPos, endWorldPos, receiverGetter, useOneIconOnly, true, null, onEndedIncludeMove);
        }
    }
}
