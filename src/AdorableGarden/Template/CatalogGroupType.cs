namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// What a catalog group holds: plain or festival decor, or one of the sets the decor shop and
    /// the decor series draw from. None for decor in no group.
    /// </summary>
    public enum CatalogGroupType
    {
        None,
        General,
        GeneralSet,
        Festival,
        FestivalSet,
        FestivalFeatured,
        DecorSet,
    }
}
