namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The skin's name as loot and tooltips show it.
    /// </summary>
    public partial class SkinTemplate
    {
        public string name;
    }

    /// <summary>
    /// A skin a pet wears (given by the pet event), registered among the skins.
    /// </summary>
    public class PetSkinTemplate : SkinTemplate
    {
    }
}
