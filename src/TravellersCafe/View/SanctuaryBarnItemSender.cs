/*
 * Exposes a pool, an offset range and spawn timing settings, and SendItem hands them all to
 * SanctuaryBarnItemSenderController. The receiver is passed as a function, so it is resolved
 * whenever the controller invokes it rather than at send time. doneCallback may be left null.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Sends barn items flying from where they were made to the barn.
    /// </summary>
    public class SanctuaryBarnItemSender : MonoBehaviour
    {
        public Vector2 localOffsetMax;
        public Vector2 localOffsetMin;
        public AnimationCurve spawnCurve;
        public Vector2 spawnTimeMinMax;
        public UIObjectPool uiItemPool;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void SendItem(string itemId, int oldValue, int newValue, Vector2 startWorldPos, Func<SanctuaryBarnItemReceiver> receiverFunc, long timeStamp, Action doneCallback = null) => SanctuaryBarnItemSenderController.SendItem(Game, GameView, this, itemId, oldValue, newValue, startWorldPos, receiverFunc, timeStamp, doneCallback);
    }
}
