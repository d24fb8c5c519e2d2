namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's display name and the name changes left.
    /// </summary>
    public class NameManager
    {
        public string name;
        public int nameChangeCredits;
    }
}
