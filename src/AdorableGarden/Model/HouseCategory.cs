namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Kind of house view; the kinds from Home on sell decor only.
    /// </summary>
    public enum HouseCategory
    {
        None,
        Request,
        Ours,
        Challenge,
        Event,
        Festival,
        Merge,
        DecorShop,
        Decor,
        Home,
        PetShop,
        HairDresser,
        Temporary,
        Test,
        Our = Ours,
    }
}
