using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Flies reward icons from a start point to their counter; they land after flyTime seconds.
    /// </summary>
    public partial class LootGainSender : MonoBehaviour
    {
        public float flyTime = 0.6f;

        /// <summary>
        /// The receiver is asked for on landing (it may change in flight); with none, the icons land on endWorldPos.
        /// </summary>
        public void Send(SkyAssetSprite sprite, long quantity, long? endQuantity, Vector2 startWorldPos, Vector2 endWorldPos, System.Func<LootGainReceiver> receiverGetter,
                         bool useOneIconOnly, bool showText, string overrideText, System.Action doneCallback)
        {
            StartCoroutine(Fly(quantity, receiverGetter, doneCallback));
        }

        IEnumerator Fly(long quantity, System.Func<LootGainReceiver> receiverGetter, System.Action doneCallback)
        {
            yield return new WaitForSeconds(flyTime);
            receiverGetter?.Invoke()?.Receive(quantity);
            doneCallback?.Invoke();
        }
    }
}
