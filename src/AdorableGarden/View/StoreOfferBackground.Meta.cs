using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class StoreOfferBackground
    {
        /// <summary>
        /// The art's size, which the store cell takes.
        /// </summary>
        public Vector2 size;
    }
}
