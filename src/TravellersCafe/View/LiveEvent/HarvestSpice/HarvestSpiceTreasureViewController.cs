/*
 * Places treasure views on the map and plays their reveal flight. Initialize anchors the view at
 * the treasure's first cell, applies its rotation and hides the glow and ray layers. PlayReveal
 * builds one DOTween sequence that grows the treasure while fading in glow and rays, holds
 * briefly, then flies it to a target point while shrinking and turning it, and yields until the
 * sequence completes.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Model;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice {
    public static class HarvestSpiceTreasureViewController {

        public static void Initialize(HarvestSpiceMapView mapView, HarvestSpiceTreasureView treasureView, HarvestSpiceMap map, HarvestSpiceTreasure treasure) {
            // transform
            treasureView.transform.localPosition = HarvestSpiceMapViewController.GetMapLocalPos(mapView, map, treasure.pos[0].x, treasure.pos[0].y);
            treasureView.transform.Rotate(0, 0, -treasure.rot);
            treasureView.Pos = treasure.pos[0];
            treasureView.TreasureUUID = treasure.treasureUUID;
            // reveal
            treasureView.glowCanvasGroup.gameObject.SetActive(false);
            treasureView.raysCanvasGroup.gameObject.SetActive(false);
        }

        public static IEnumerator PlayReveal(HarvestSpiceTreasureView treasureView, Vector3 targetPos) {
            AudioTrigger.PlaySound("SFX_RewardGain");
            var s = DOTween.Sequence();
            // Growth
            const float growthDuration = 0.267f;
            // Growth to 1.33 scale runs together with both fades, each 0.267 seconds, since Join
            // attaches them to the appended scale tween.
            var t = treasureView.treasureTrans.DOScale(1.33f, growthDuration).SetEase(Ease.OutQuad);
            s.Append(t);
            // fade in
            treasureView.glowCanvasGroup.gameObject.SetActive(true);
            treasureView.glowCanvasGroup.alpha = 0;
            var f1 = treasureView.glowCanvasGroup.DOFade(1f, growthDuration);
            s.Join(f1);
            treasureView.raysCanvasGroup.gameObject.SetActive(true);
            treasureView.raysCanvasGroup.alpha = 0;
            var f2 = treasureView.raysCanvasGroup.DOFade(1f, growthDuration);
            s.Join(f2);
            // pause
            const float pauseDuration = 15 / 60f;
            s.AppendInterval(pauseDuration);
            // Move to target pos
            const float moveSpeed = 7.5f; // unit/sec
            const float minScale = 0.5f;
            const Ease MOVE_EASE = Ease.InQuart;
            // Distance is taken in 2D when the sequence is built, before the growth moves
            // anything; at 7.5 units per second a 3-unit flight takes 0.4 seconds.
            Vector2 deltaPos = targetPos - treasureView.treasureTrans.position;
            var moveDuration = deltaPos.magnitude / moveSpeed;
            var tweener1 = treasureView.treasureTrans.DOMove(targetPos, moveDuration).SetEase(MOVE_EASE);
            s.Append(tweener1);
            var tweener2 = treasureView.treasureTrans.DOScale(minScale, moveDuration).SetEase(MOVE_EASE);
            s.Join(tweener2);
            // Move, shrink to 0.5 and rotation share the same duration and InQuart ease; the
            // target rotation is the inverse of the local rotation captured here.
            var tweener3 = treasureView.treasureTrans.DORotateQuaternion(Quaternion.Inverse(treasureView.treasureTrans.localRotation), moveDuration).SetEase(MOVE_EASE);
            s.Join(tweener3);
            // play
            s.Play();
            yield return s.WaitForCompletion();
        }
    }
}
