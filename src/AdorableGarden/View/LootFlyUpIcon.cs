using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One pooled loot icon flying from FromWorldPos to a target that may move (ToWorldPos),
    /// pulled harder or softer by distance and capped at MaxSpeed; LootFlyUpIconExt starts and
    /// steers the flight.
    /// </summary>
    public class LootFlyUpIcon : MonoBehaviour
    {
        public SkyAssetSpriteRenderer rndr;
        public UIChestInfo chestInfo;
        public Vector2 FromWorldPos;
        public Vector2 ToWorldPos;
        public Vector2 CurVel;
        public float MaxSpeed;
        public float DistToAccelPower;
        public float Acceleration;
        public bool IsFlying;
        public Coroutine FlyCoroutine;

        /// <summary>
        /// A blank prefab has no parts: the icon's sprite renderer is made here, as the prefab's child.
        /// </summary>
        void Awake()
        {
            rndr = rndr != null ? rndr : GardenView.Part<SkyAssetSpriteRenderer>(transform, "Icon");
        }
    }
}
