using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The units' own UI over the rooms: the pools of the buttons units show (a seated guest's order bubble).
    /// </summary>
    public class UnitsSubView : MonoBehaviour
    {
        public UIObjectPool orderFoodButtonPool;

        /// <summary>
        /// A blank scene has no pools: the order bubble's pool is made here, its copies carrying an OrderFoodButton.
        /// </summary>
        void Awake()
        {
            if (orderFoodButtonPool == null)
            {
                orderFoodButtonPool = new GameObject("OrderFoodButtonPool").AddComponent<UIObjectPool>();
                orderFoodButtonPool.transform.SetParent(transform, false);
                GameObject prefab = new GameObject("OrderFoodButton");
                prefab.AddComponent<OrderFoodButton>();
                prefab.transform.SetParent(orderFoodButtonPool.transform, false);
                prefab.SetActive(false);
                orderFoodButtonPool.prefab = prefab;
            }
        }
    }
}
