/*
 * Spawns pet balloons from a pool using the camera subview's camera. The requested balloon is
 * placed at the given point, and mid-sized or larger crates also get a ring of extra single
 * balloons around it. OnInitialize must run first, since each balloon is initialized with the
 * cached camera.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class PetBalloonsSubViewExt
    {
        const int SUPER_CRATE_EXTRA_BALLOONS = 6;
        const int MID_CRATE_EXTRA_BALLOONS = 2;
        const float EXTRA_BALLOONS_SPAWN_AREA = 1.5f;

        public static void OnInitialize(BaseGame game, BaseGameView gameView, PetBalloonsSubView subView)
        {
            subView.cam = gameView.GetSubView<CameraSubView>().targetCamera;
        }

        public static void OnUnload(BaseGame game, BaseGameView gameView, PetBalloonsSubView subView)
        {
        }

        public static void SpawnBalloon(BaseGame game, BaseGameView gameView, PetBalloonsSubView subView, Vector3 position, PetBalloonView.Sizes size)
        {
            // Spawn main balloon
            InstantiateAndInitBalloon(game, gameView, subView, position, size);
            // SuperCrate gets 6 extras, any other size at or above MidCrate by enum value gets 2,
            // and smaller sizes get none.
            int extraBalloonsCount = size == PetBalloonView.Sizes.SuperCrate ? SUPER_CRATE_EXTRA_BALLOONS : ((int)size >= (int)PetBalloonView.Sizes.MidCrate ? MID_CRATE_EXTRA_BALLOONS : 0);
            if (extraBalloonsCount <= 0)
            {
                return;
            }

            // Spawn extra small balloons in a circle around the main one
            float extraBalloonsAngle = (2f * Mathf.PI) / (float)extraBalloonsCount;
            // Extras are evenly spaced on a 1.5-unit radius from a start angle randomized over
            // half a turn: 6 balloons sit 60 degrees apart, and 2 sit opposite each other.
            float randomStartAngle = UnityEngine.Random.Range(0f, Mathf.PI);
            for (int i = 0; i < extraBalloonsCount; i++)
            {
                var currentAngle = randomStartAngle + extraBalloonsAngle * i;
                var extraBalloonPosition = new Vector3(Mathf.Cos(currentAngle), Mathf.Sin(currentAngle), 0f) * EXTRA_BALLOONS_SPAWN_AREA;
                InstantiateAndInitBalloon(game, gameView, subView, position + extraBalloonPosition, PetBalloonView.Sizes.Single);
            }
        }

        private static void InstantiateAndInitBalloon(BaseGame game, BaseGameView gameView, PetBalloonsSubView subView, Vector3 position, PetBalloonView.Sizes Size)
        {
            PetBalloonView balloon = subView.ballonsPool.Get<PetBalloonView>();
            balloon.Initialize(game, gameView, subView.cam, Size);
            // Parenting with worldPositionStays false and then setting the world position makes
            // the given point the final position; z comes from the pool, so all balloons share its
            // depth.
            balloon.transform.SetParent(subView.ballonsPool.transform, false);
            position.z = subView.ballonsPool.transform.position.z;
            balloon.transform.position = position;
        }
    }
}
