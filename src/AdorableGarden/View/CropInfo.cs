using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Marks the crop shown on an icon or widget and the floor it belongs to.
    /// </summary>
    public class CropInfo : MonoBehaviour
    {
        public string floorId;

        public void Initialize(GardenGame game, GardenGameView gameView, string floorId)
        {
            this.floorId = floorId;
        }
    }
}
