using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class HouseCameraControl
    {
        /// <summary>
        /// Adds a view's own camera for a house category (an event store, the decor shop), so it
        /// is switched with that category's display.
        /// </summary>
        public void RegisterCamera(HouseCategory category, Camera camera)
        {
            if (camera == null || cameras.Exists(data => data.camera == camera && data.category == category))
            {
                return;
            }
            cameras.Add(new CameraData { category = category, camera = camera });
        }

        /// <summary>
        /// Drops a camera RegisterCamera added, once its view is unloaded.
        /// </summary>
        public void UnregisterCamera(HouseCategory category, Camera camera)
        {
            cameras.RemoveAll(data => data.camera == camera && data.category == category);
        }
    }
}
