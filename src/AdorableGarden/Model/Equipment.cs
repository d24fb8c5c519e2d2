using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A piece of equipment the player owns: instance id (gid) and gear template.
    /// </summary>
    public class Equipment
    {
        public long gid;
        public string templateId;
    }

    /// <summary>
    /// Wearable gear with its level and the xp gathered toward the next one.
    /// </summary>
    public class Gear : Equipment
    {
        public int lvl;
        public IdleNum xp = IdleNum.zero;
    }

    /// <summary>
    /// A blueprint: crafted into gear from the feeders its template's recipe lists.
    /// </summary>
    public class Blueprint : Equipment
    {
    }
}
