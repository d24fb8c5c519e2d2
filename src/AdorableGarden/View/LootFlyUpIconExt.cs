/*
 * Moves a pooled loot icon through world space toward a target. Either initializer sets the icon's
 * look, as a plain sprite or a chest view, and then StartFlying stores the motion values, gives
 * the icon a random launch velocity and starts a coroutine. That coroutine steers toward
 * ToWorldPos once per fixed update until the icon passes the target. SetTargetPos moves the target
 * mid-flight, and Unload stops the flight and unloads the visuals.
 */
using System.Collections;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Miraren.AdorableGarden.View
{
    public static class LootFlyUpIconExt {
        public static void Initialize(this LootFlyUpIcon flyUpIcon, SkyAssetSprite sprite, Vector2 fromWorldPos, Vector2 toWorldPos,
            float startSpeed, float maxSpeed, float distToAccelPower, float acceleration) {

            flyUpIcon.rndr.SetAndUpdateSprite(sprite);
            flyUpIcon.chestInfo?.Unload();
            StartFlying(flyUpIcon, fromWorldPos, toWorldPos, startSpeed, maxSpeed, distToAccelPower, acceleration);
        }

        public static void InitializeByChest(this LootFlyUpIcon flyUpIcon, BaseGame game, BaseGameView gameView, LootChest chest, Vector2 fromWorldPos, 
            Vector2 toWorldPos, float startSpeed, float maxSpeed, float distToAccelPower, float acceleration) {

            if (chest == null) return;

            var iconSprite = chest.specType.GetSpriteAsset();
            // The sprite comes from the spec type first and from the chest's icon second; with
            // neither, the renderer is disabled and the chest info view draws the icon instead.
            if (iconSprite == null) {
                iconSprite = chest.GetSpriteAsset(ChestIconType.Icon);
            }
            if (iconSprite != null) {
                flyUpIcon.rndr.SetAndUpdateSprite(iconSprite);
                flyUpIcon.chestInfo?.Unload();
            }
            else {
                flyUpIcon.rndr.SetEnabled(false);
                flyUpIcon.chestInfo?.Initialize(game, gameView, chest);
            }
            StartFlying(flyUpIcon, fromWorldPos, toWorldPos, startSpeed, maxSpeed, distToAccelPower, acceleration);
        }

        private static void StartFlying(LootFlyUpIcon flyUpIcon, Vector2 fromWorldPos, Vector2 toWorldPos,
            float startSpeed, float maxSpeed, float distToAccelPower, float acceleration) {
            
            flyUpIcon.FromWorldPos = fromWorldPos;
            flyUpIcon.MaxSpeed = maxSpeed;
            flyUpIcon.DistToAccelPower = distToAccelPower;
            flyUpIcon.Acceleration = acceleration;
            // toWorldPos only scales the launch speed, while the coroutine steers toward
            // ToWorldPos, which is set through SetTargetPos. Speed grows with the square root of
            // distance: startSpeed 2 over distance 9 gives 6, cut to 5 if MaxSpeed is 5, in a
            // random direction.
            var dist = (toWorldPos - fromWorldPos).magnitude;
            var curSpeed = startSpeed * Mathf.Pow(dist, 0.5f);
            flyUpIcon.CurVel = Random.insideUnitCircle.normalized * curSpeed;
            flyUpIcon.CurVel = Vector2.ClampMagnitude(flyUpIcon.CurVel, flyUpIcon.MaxSpeed);

            flyUpIcon.transform.position = fromWorldPos;
            flyUpIcon.IsFlying = true;
            // Stopping the previous flight keeps a reused icon from running two flight loops on
            // the same fields.
            if (flyUpIcon.FlyCoroutine != null) {
                flyUpIcon.StopCoroutine(flyUpIcon.FlyCoroutine);
            }
            flyUpIcon.FlyCoroutine = flyUpIcon.StartCoroutine(HandleFlying(flyUpIcon));
        }

        public static void Unload(this LootFlyUpIcon flyUpIcon) {
            flyUpIcon.IsFlying = false;
            if (flyUpIcon.FlyCoroutine != null) {
                flyUpIcon.StopCoroutine(flyUpIcon.FlyCoroutine);
                flyUpIcon.FlyCoroutine = null;
            }
            flyUpIcon.rndr?.Unload();
            flyUpIcon.chestInfo?.Unload();
        }

        public static void SetTargetPos(this LootFlyUpIcon flyUpIcon, Vector2 toWorldPos) {
            flyUpIcon.ToWorldPos = toWorldPos;
        }

        private static IEnumerator HandleFlying(LootFlyUpIcon flyUpIcon) {
            while (flyUpIcon.IsFlying) {
                var force = flyUpIcon.ToWorldPos - (Vector2)flyUpIcon.transform.position;
                var dist = force.magnitude;
                dist = Mathf.Max(dist, 0.001f);
                
                // Dividing by dist^p / Acceleration gives a pull of magnitude Acceleration *
                // dist^(1-p) toward the target, so it is constant for p = 1 and weakens with
                // distance for p = 2. The 0.001 floor above avoids division by zero at the target.
                force = force / (Mathf.Pow(dist, flyUpIcon.DistToAccelPower) / flyUpIcon.Acceleration);
                var  fixedDeltaTime = Time.fixedDeltaTime;
                flyUpIcon.transform.position =
                    (Vector2)flyUpIcon.transform.position + flyUpIcon.CurVel * fixedDeltaTime +
                    0.5f * force * fixedDeltaTime * fixedDeltaTime;

                flyUpIcon.CurVel += force * fixedDeltaTime;
                flyUpIcon.CurVel = Vector2.ClampMagnitude(flyUpIcon.CurVel, flyUpIcon.MaxSpeed);

                // Checks whether the icon is still on the start side of the line through the
                // target, perpendicular to the start-to-target direction; once it crosses, it
                // snaps onto the target and the loop ends. Mathf.Sign returns 1 for zero, so a
                // point exactly on that line counts as not yet arrived.
                if (!IsOnSameSide(flyUpIcon.ToWorldPos, flyUpIcon.FromWorldPos, flyUpIcon.transform.position)) {
                    flyUpIcon.transform.position = flyUpIcon.ToWorldPos;
                    flyUpIcon.IsFlying = false;
                }
                yield return new WaitForFixedUpdate();
            }
            flyUpIcon.FlyCoroutine = null;
            yield break;
        }

        private static bool IsOnSameSide(Vector2 origin, Vector2 point, Vector2 toCheck) {
            Vector2 lineVec = point - origin;
            Vector2 pointVec = toCheck - origin;
            return Mathf.Sign(Vector2.Dot(lineVec, pointVec)) >= 0;
        }
    }
}
