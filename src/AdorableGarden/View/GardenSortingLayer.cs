namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Sorting layer names of the garden scene.
    /// </summary>
    public static class GardenSortingLayer
    {
        public const string Room = "Room";
        public const string Connector = "Connector";
    }
}
