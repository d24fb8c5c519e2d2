namespace Miraren.TravellersCafe.View
{
    public partial class PlacementPoint
    {
        /// <summary>
        /// Whatever stands here faces right (decor icons and set items flip to match).
        /// </summary>
        public bool isFaceRight;
    }
}
