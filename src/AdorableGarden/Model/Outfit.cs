namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// One outfit the player holds: its template, shards and level (-1 while not unlocked).
    /// </summary>
    public class Outfit
    {
        public string templateId;
        public int shards;
        public int lvl = -1;
    }
}
