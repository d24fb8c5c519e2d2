namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Sorting layers a house decor can be drawn on, named as the renderer's sorting layers.
    /// </summary>
    public enum SkySortLayerType
    {
        Default,
        Background,
        Floor,
        Wall,
        Decor,
        Foreground,
    }
}
