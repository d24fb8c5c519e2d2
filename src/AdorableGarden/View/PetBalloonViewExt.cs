/*
 * Sets up a drifting pet balloon. Initialize picks which of three balloon visuals to show from the
 * size and gives each balloon its own random offset into a shared wind field. It then installs a
 * position function that, given a delta time, adds sampled wind to a fixed upward drift. The
 * function releases the balloon once it has no visible sprite or its sprite bounds leave the
 * orthographic camera's view, so the camera must be set before the first update.
 */
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class PetBalloonViewExt
    {
        /// <summary>
        /// Scales world coordinates before sampling noise: one noise unit spans about 3.3 world
        /// units, so nearby balloons drift alike.
        /// </summary>
        private const float WIND_GROUP_SIZE = 3.0f / 10.0f;
        private const float WIND_CHANGE_SPEED = 1.0f / 100.0f;
        private const float WIND_MADNITUDE_X = 1.5f;
        private const float WIND_MAGNITUDE_Y = 0.4f;
        private const float WIND_MAP_SHIFTS = 3f;

        private static readonly Vector3 MOVEMENT_VECTOR = new Vector3(0.2f, 0.7f, 0f);
        /// <summary>
        /// Gives the crate sprite index for each size; sizes not listed fall back to index 0 at the
        /// lookup.
        /// </summary>
        private static readonly Dictionary<PetBalloonView.Sizes, int> spritePickerMap = new Dictionary<PetBalloonView.Sizes, int> { { PetBalloonView.Sizes.SmallCrate, 0 }, { PetBalloonView.Sizes.MidCrate, 1 }, { PetBalloonView.Sizes.BigCrate, 2 } };


        public static void Initialize(BaseGame game, BaseGameView gameView, PetBalloonView balloonView, Camera camera, PetBalloonView.Sizes size)
        {
            balloonView.Camera = camera;

            // Relies on enum order: every size strictly between Single and SuperCrate counts as a
            // crate and shares the small crate renderer.
            var isCrate = size > PetBalloonView.Sizes.Single && size < PetBalloonView.Sizes.SuperCrate;
            var isSuperCrate = size == PetBalloonView.Sizes.SuperCrate;
            var isSingle = size == PetBalloonView.Sizes.Single;

            balloonView.SuperCrateBalloon.gameObject.SetActive(isSuperCrate);
            balloonView.SingleBalloon.gameObject.SetActive(isSingle);
            balloonView.SmallCrateBalloon.gameObject.SetActive(isCrate);

            // The y shift is scaled to a tenth, so x lands between -3 and 3 and y between -0.3 and
            // 0.3, which desynchronises balloons spawned at the same spot.
            balloonView.WindMapShift = new Vector3(UnityEngine.Random.Range(-WIND_MAP_SHIFTS, WIND_MAP_SHIFTS),
                UnityEngine.Random.Range(-WIND_MAP_SHIFTS, WIND_MAP_SHIFTS) * 0.1f, 0f);
            balloonView.UpdatePositionFunc = (deltaTime, view) =>
            {
                var position = view.transform.position;
                if (view.VisibleSprite == null)
                {
                    view.Release();
                    return position;
                }

                // Example: noise samples of 0.2 for x and -0.1 for y give wind (0.3, -0.04);
                // adding the (0.2, 0.7) drift gives velocity (0.5, 0.66), and at 0.02 s that moves
                // the balloon (0.01, 0.0132).
                var distance = (SampleWind(position + view.WindMapShift) + MOVEMENT_VECTOR) * deltaTime;
                var nextPosition = position + distance;
                if (IsCompletelyOffScreen(view, view.VisibleSprite))
                    view.Release();
                return nextPosition;
            };

            if (isSuperCrate)
            {
                balloonView.VisibleSprite = balloonView.SuperCrateBalloon;
            }

            if (isSingle)
            {
                balloonView.VisibleSprite = balloonView.SingleBalloon;
                balloonView.SingleBalloonSelector.selectedIndex = game.rng.Range(0, balloonView.SingleBalloonSelector.sprites.Length);
            }

            if (isCrate)
            {
                balloonView.VisibleSprite = balloonView.SmallCrateBalloon;
                balloonView.SmallCrateSelector.selectedIndex = spritePickerMap.ContainsKey(size) ? spritePickerMap[size] : 0;
            }
        }

        public static void Unload(BaseGame game, BaseGameView gameView, PetBalloonView balloonView)
        {
        }

        private static bool IsCompletelyOffScreen(PetBalloonView balloonView, SpriteRenderer spriteRenderer)
        {
            Bounds spriteBounds = spriteRenderer.bounds;
            Bounds cameraViewBounds = GetCameraBounds(balloonView.Camera);
            return !cameraViewBounds.Intersects(spriteBounds);
        }

        private static Bounds GetCameraBounds(Camera camera)
        {
            float height = camera.orthographicSize * 2f;
            float width = height * camera.aspect;
            Vector3 center = camera.transform.position;
            center.z = 0;
            return new Bounds(center, new Vector3(width, height, 0f));
        }

        private static Vector3 SampleWind(Vector3 worldPos)
        {
            var xOffset = Time.time * WIND_CHANGE_SPEED;
            var xSample = Mathf.PerlinNoise(worldPos.x * WIND_GROUP_SIZE + xOffset, worldPos.y * WIND_GROUP_SIZE) - 0.5f;
            var ySample = Mathf.PerlinNoise(worldPos.x * WIND_GROUP_SIZE, worldPos.y * WIND_GROUP_SIZE + xOffset) - 0.5f;

            return new Vector3(xSample * WIND_MADNITUDE_X, ySample * WIND_MAGNITUDE_Y, 0f);
        }
    }
}
