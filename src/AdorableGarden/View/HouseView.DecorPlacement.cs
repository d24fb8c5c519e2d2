using System;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class HouseView
    {
        /// <summary>
        /// Where decor of one type is parented in the house (wallpaper under the walls, and so on).
        /// </summary>
        [Serializable]
        public class DecorPlacement
        {
            public HouseDecorType decorType;
            public Transform parent;
        }
    }
}
