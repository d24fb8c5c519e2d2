/*
 * Plays shard cards onto a counter. Initialize sets the count to run from the start count to start
 * plus gain. Play runs a coroutine that takes one card from the pool per step until that count is
 * reached, then releases them all and marks itself done.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Shard cards flying onto a shard counter, which counts up from the start count by the gained count.
    /// </summary>
    public class UIShardGain : MonoBehaviour
    {
        [System.Serializable]
        public class CardGainAnim
        {
            public Transform cardTransform;
            public UIObjectPool cardPool;
            public float cardTime = 0.1f;
        }

        public CardGainAnim cardGainAnim = new CardGainAnim();

        public long EndCount { get; private set; }
        public long CurCount { get; private set; }
        public bool IsDone { get; private set; } = true;

        public void Initialize(CoreGame game, CoreGameView gameView, string dropType, long gainCount, long startCount)
        {
            CurCount = startCount;
            EndCount = startCount + gainCount;
        }

        public void Play()
        {
            IsDone = false;
            StartCoroutine(PlayCards());
        }

        IEnumerator PlayCards()
        {
            // A start of 5 and a gain of 3 take three cards and 0.3 seconds at the default card
            // time. A gain of zero or less skips the loop, so IsDone is true again before Play
            // returns.
            while (CurCount < EndCount)
            {
                cardGainAnim.cardPool?.Get();
                yield return new WaitForSeconds(cardGainAnim.cardTime);
                CurCount++;
            }
            cardGainAnim.cardPool?.ReleaseAll();
            IsDone = true;
        }
    }
}
