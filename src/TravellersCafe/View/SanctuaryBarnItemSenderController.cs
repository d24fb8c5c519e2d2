/*
 * Animates a barn item icon flying from a world position to a receiver. SendItem checks its inputs
 * and starts OnPlay on the sender. OnPlay takes a pooled card and moves it along a quadratic
 * Bezier through a random side offset, over a random duration shaped by the sender's curve. It
 * then notifies the receiver, releases the card and runs doneCallback. The receiver is fetched
 * through receiverFunc so it can be looked up again each frame while missing, and its target is
 * re-read each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class SanctuaryBarnItemSenderController
    {

        public static void SendItem(
            CoreGame game, 
            CoreGameView gameView, 
            SanctuaryBarnItemSender sender, 
            string itemId, 
            int oldValue, 
            int newValue, 
            Vector2 startWorldPos, 
            Func<SanctuaryBarnItemReceiver> receiverFunc, 
            
            long timeStamp,
            Action doneCallback = null)
        {
            // A null receiverFunc returns without invoking doneCallback, while a missing icon
            // below does invoke it.
            if (receiverFunc == null)
                return;

            BarnItemData barnItemData = ItemData.GetItemById(itemId) as BarnItemData;
            if (barnItemData?.iconPrefab == null)
            {
                doneCallback?.Invoke();
                return;
            }
            
            sender.StartCoroutine(OnPlay(game, gameView, sender, barnItemData?.iconPrefab, oldValue, newValue, startWorldPos, receiverFunc, timeStamp, doneCallback));
        }
        
        private static IEnumerator OnPlay(CoreGame game, CoreGameView gameView, SanctuaryBarnItemSender sender, SkyAssetPrefab iconPrefab, int oldValue, int newValue, Vector2 startWorldPos, Func<SanctuaryBarnItemReceiver> receiverFunc, long timeStamp, Action doneCallback)
        {
            Transform canvasTf = sender.uiItemPool.GetActiveParent();
            // When the pool has an active parent, the start is converted into that canvas's camera
            // space; otherwise the world position is used unchanged.
            Vector2 startPos = canvasTf == null ? (Vector3)startWorldPos : canvasTf.GetTargetCameraWorldPosFromWorldSpace(startWorldPos);

            SanctuaryBarnItemReceiver receiver = receiverFunc();
            // If no receiver exists yet, OnItemSend is instead called from the loop on the first
            // frame receiverFunc returns one.
            receiver?.OnItemSend(game, gameView, oldValue, newValue, timeStamp);

            UIAnchor card = sender.uiItemPool.Get<UIAnchor>();
            card.SetPrefab(iconPrefab);
            card.AddChild();

            card.GetComponent<CanvasGroup>().alpha = 1f;
            card.transform.position = startPos;
            Vector3 startLocalPos = card.transform.localPosition;
            // The x offset gets a random magnitude and a random sign, because the int Range(0, 2)
            // yields 0 or 1. The y offset is never mirrored. With min (20, 10) and max (40, 30), x
            // lies in ±[20, 40] and y in [10, 30].
            Vector3 middleLocalPos = startLocalPos + new Vector3(UnityEngine.Random.Range(sender.localOffsetMin.x, sender.localOffsetMax.x) * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1), UnityEngine.Random.Range(sender.localOffsetMin.y, sender.localOffsetMax.y), 0f);
            Vector2 endPosition = receiverFunc()?.GetTargetPos() ?? new Vector2(0f, 0f);

            float duration = UnityEngine.Random.Range(sender.spawnTimeMinMax.x, sender.spawnTimeMinMax.y);

            // A duration of 0 or less skips the flight and snaps the card straight to endPosition.
            if (duration > 0)
            {
                Vector3 endLocalPos = startLocalPos;
                for (float elapsedTime = 0f; elapsedTime < duration; elapsedTime += Time.deltaTime)
                {
                    float t = sender.spawnCurve.Evaluate(elapsedTime / duration);

                    if (receiver == null)
                    {
                        receiver = receiverFunc();
                        receiver?.OnItemSend(game, gameView, oldValue, newValue, timeStamp);
                    }

                    if (receiver != null)
                    {
                        endPosition = receiver.GetTargetPos();
                    }
                    
                    // The target is converted into the parent's local space each frame, the same
                    // space as the start and middle points.
                    endLocalPos = card.transform.parent.InverseTransformPoint(endPosition);
                    card.transform.localPosition = BezierCurve.GetQuadraticCurvePoint(startLocalPos, middleLocalPos, endLocalPos, t);
                    yield return null;
                }
            }

            // The loop's last frame can end with t below 1, so the card is placed exactly on the
            // target.
            card.transform.position = endPosition;
            if (receiver != null)
                receiver.OnItemReceived(game, gameView, oldValue, newValue, timeStamp);
            sender.uiItemPool.Release(card);

            doneCallback?.Invoke();
        }
    }
}
