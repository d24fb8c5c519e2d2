using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Root view of a game scene; its sub-views are components on its children.
    /// </summary>
    public partial class BaseGameView : MonoBehaviour
    {
        /// <summary>
        /// The name of the scene's A* graph that units path on.
        /// </summary>
        public string astarPathGraphName;

        public bool IsViewDisplayed { get; set; }
        /// <summary>
        /// Parent of the scene's world objects; its scale is the scene's scale.
        /// </summary>
        public Transform worldParent;
        /// <summary>
        /// Parent of the UI that follows world objects, such as icons over units.
        /// </summary>
        public Transform uiParent;

        /// <summary>
        /// Limits a unit's path search to the scene's graph; every graph when the name finds none.
        /// </summary>
        public Pathfinding.GraphMask AstarGraphMask
        {
            get
            {
                var graph = Util.PathfindingUtil.GetGraphByName(astarPathGraphName);
                return graph == null ? -1 : 1 << (int)graph.graphIndex;
            }
        }

        public T GetSubView<T>()
        {
            return GetComponentInChildren<T>();
        }

        public System.Action<EventsData.ViewEventNameChangeRequestedData> ViewEventNameChangeRequested;
        public System.Action<EventsData.ViewEventGameViewStateChangeRequestedData> ViewEventGameViewStateChangeRequested;
    }
}
