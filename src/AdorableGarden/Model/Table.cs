namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A table set of the room, by its index in the room template.
    /// </summary>
    public class Table
    {
        public int tableIndex;
        public DecorStatus status;
    }
}
