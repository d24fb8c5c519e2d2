namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The unit a skin dresses.
    /// </summary>
    public partial class SkinTemplate
    {
        public string baseUnitId;
    }

    /// <summary>
    /// A skin of a festival unit: unlocking it dresses its base unit at once.
    /// </summary>
    public class FestivalSkinTemplate : SkinTemplate
    {
    }
}
