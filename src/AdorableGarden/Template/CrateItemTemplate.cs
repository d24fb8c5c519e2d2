namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The gardener crate dropped on a floor; opening it adds a gardener.
    /// </summary>
    public class CrateItemTemplate : ItemTemplate
    {
    }
}
