namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The room a game scene plays in, named by its room template.
    /// </summary>
    public class Room
    {
        public string templateId;
    }
}
