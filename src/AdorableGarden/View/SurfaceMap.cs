/*
 * Builds a long key that identifies the decor item or unit behind a Transform, for drag snapping,
 * and splits a key back into a unit flag and a raw id. Unit ids get bit 62 set, so a unit and a
 * decor item with the same InstanceId still get different keys.
 */
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// 拖拽吸附用的表面 key 计算。
    /// 装饰品 Key = instanceId。
    /// 单位 Key = instanceId 并置上单位命名空间位（第 62 位）。
    /// </summary>
    public static class SurfaceMap
    {
        private const long UnitNamespaceBit = 1L << 62;

        /// <summary>
        /// 通过 Transform 推断 key。依次：
        /// 1) HouseDecorContainer.InstanceId（装饰品容器）
        /// 2) UnitView.InstanceId（单位容器）
        /// 3) UnitSprite（兜底，用 GameObject 的 InstanceID）
        /// </summary>
        public static long GetKey(Transform itemTrans)
        {
            var decorContainer = itemTrans.GetComponent<HouseDecorContainer>();
            if (decorContainer != null)
            {
                // A zero decor InstanceId falls back to Unity's GameObject instance id, which
                // carries no namespace bit.
                return decorContainer.InstanceId != 0 ? decorContainer.InstanceId : itemTrans.gameObject.GetInstanceID();
            }
            var unitView = itemTrans.GetComponent<UnitView>();
            if (unitView != null)
            {
                // Example: unit InstanceId 5 gives 0x4000000000000005, while decor InstanceId 5
                // gives plain 5.
                return unitView.InstanceId != 0 ? UnitNamespaceBit | unitView.InstanceId : itemTrans.gameObject.GetInstanceID();
            }
            var unitSprite = itemTrans.GetComponent<UnitSprite>();
            if (unitSprite != null)
            {
                return itemTrans.gameObject.GetInstanceID();
            }
            // Zero means the Transform has none of the three recognised components.
            return 0;
        }

        public static long GetKey(IHouseObjectView obj)
        {
            var mb = obj as MonoBehaviour;
            // An object that is not a MonoBehaviour, or a null one, yields key 0.
            return mb == null ? 0 : GetKey(mb.transform);
        }

        public static void DecodeKey(long key, out bool isUnit, out long rawId)
        {
            isUnit = (key & UnitNamespaceBit) != 0;
            // Example: 0x4000000000000005 decodes to isUnit true and rawId 5; a key of 5 decodes
            // to isUnit false and rawId 5.
            rawId = key & ~UnitNamespaceBit;
        }
    }
}
