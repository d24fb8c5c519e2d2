/*
 * Places a treasure view on the board and plays its reveal animation. Initialize anchors the view
 * at the treasure's first cell, rotates it by -rot degrees around z, and hides its glow and rays.
 * PlayReveal builds a single DOTween sequence: the treasure grows while the glow and rays fade in,
 * there is a short hold, and then it flies to the target while shrinking and rotating. The
 * coroutine waits until the sequence completes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using I2.Loc;
using System.Collections.Generic;
using Miraren.Audio;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static class CookieCrackerTreasureViewExt
    {
        public static void Initialize(CookieCrackerMapView mapView, CookieCrackerTreasureView treasureView,Model.CookieCrackerMap map, CookieCrackerTreasure treasure)
        {
            // The treasure's first cell decides both the position and the stored Pos, so pos needs
            // at least one entry.
            Vector2 treasureViewLocalPos = CookieCrackerMapViewExt.GetMapLocalPos(mapView, map, treasure.pos[0].x, treasure.pos[0].y);
            treasureView.transform.localPosition = new Vector3(treasureViewLocalPos.x, treasureViewLocalPos.y, 0);
            // The rotation is applied as a negative angle around z, on top of the prefab's own
            // rotation.
            treasureView.transform.Rotate(0, 0,  - treasure.rot);
            treasureView.Pos = treasure.pos[0];
            treasureView.TreasureUUID = treasure.treasureUUID;

            //Hide vfx
            treasureView.glowCanvasGroup.gameObject.SetActive(false);
            treasureView.raysCanvasGroup.gameObject.SetActive(false);
        }

        public static IEnumerator PlayReveal(CookieCrackerTreasureView treasureView, Vector3 targetPos)
        {
            AudioTrigger.PlaySound("SFX_RewardGain");
            var playTween = DOTween.Sequence();

            // The scale-up and both fades are joined, so all three run together over 0.267
            // seconds.
            float growDuration = 0.267f;
            {
                float scale = 1.33f;
                var scaleUpTween = treasureView.treasureTrans.DOScale(scale, growDuration).SetEase(Ease.OutQuad);
                playTween.Append(scaleUpTween);
            }

            //Show glow
            {
                treasureView.glowCanvasGroup.gameObject.SetActive(true);
                // Alpha is reset to 0 so each fade starts from invisible.
                treasureView.glowCanvasGroup.alpha = 0;
                var showGlowEffect = treasureView.glowCanvasGroup.DOFade(1, growDuration);
                playTween.Join(showGlowEffect);
            }

            //Show ray
            {
                treasureView.raysCanvasGroup.gameObject.SetActive(true);
                treasureView.raysCanvasGroup.alpha = 0;
                var showGlowEffect = treasureView.raysCanvasGroup.DOFade(1, growDuration);
                playTween.Join(showGlowEffect);
            }

            float delay = 0.25f;
            // Holds for 0.25 seconds after the growth before the flight starts.
            playTween.AppendInterval(delay);

            {
                float speedPerSec = 7.5f;
                float endScale = 0.50f;

                //Move and shrink to target
                float duration = ((Vector2)targetPos - (Vector2)treasureView.treasureTrans.position).magnitude / speedPerSec;
                var ease = Ease.InQuart;

                var flyToTargetTween = treasureView.treasureTrans.DOMove(targetPos, duration).SetEase(ease);
                playTween.Append(flyToTargetTween);

                var scaleDownTween = treasureView.treasureTrans.DOScale(endScale, duration).SetEase(ease);
                playTween.Join(scaleDownTween);

                // Tweens the rotation toward the inverse of the treasure transform's local
                // rotation, as read when the sequence is built.
                var rotationResetTween = treasureView.treasureTrans.DORotateQuaternion(Quaternion.Inverse(treasureView.treasureTrans.localRotation), duration).SetEase(ease);
                playTween.Join(rotationResetTween);
            }

            playTween.Play();

            // The coroutine resumes only after the whole sequence has completed.
            yield return playTween.WaitForCompletion();

               
        }
    }
}
