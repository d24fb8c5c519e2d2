using System;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class HouseCameraControl
    {
        /// <summary>
        /// The camera that draws one house category.
        /// </summary>
        [Serializable]
        public class CameraData
        {
            public HouseCategory category;
            public Camera camera;
        }
    }
}
