using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The part of a floor's view that drives what only some floors do (a crop floor's crops,
    /// lock and level button); its floor view hands it the floor's level-ups.
    /// </summary>
    public class FloorSubView : MonoBehaviour
    {
        public FloorView FloorView;
        public string FloorId => FloorView.FloorId;

        public virtual void Initialize(GardenGame game, GardenGameView gameView, FloorView floorView)
        {
            FloorView = floorView;
        }

        /// <summary>
        /// The floor levelled up; a floor that shows nothing of its level ignores it.
        /// </summary>
        public virtual void OnModelEventFloorLvlUp(ModelEventFloorLvlUpData eventData)
        {
        }
    }
}
