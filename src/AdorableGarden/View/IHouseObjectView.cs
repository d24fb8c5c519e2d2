using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// An object placed in a house (a decor container or a unit): HouseView sorts it and turns its
    /// input on and off while another object is edited.
    /// </summary>
    /// <summary>
    /// An object drawn with a sorting group (decor, units) that the surface checks read.
    /// </summary>
    public interface ISortingGroup
    {
        SortingGroup GetSortingGroup();
    }

    public interface IHouseObjectView : ISortingGroup
    {

        /// <summary>
        /// The sorting that decides which object a click reaches first; it follows the drawn order.
        /// </summary>
        void SetRaycastSorting(int sortingLayerId, int sortingOrder);

        void SetIsInteractable(bool isInteractable);

        /// <summary>
        /// The model instance id of the decor or unit shown.
        /// </summary>
        long GetInstanceId();

        Animator GetAnimator();

        Transform transform { get; }
    }
}
