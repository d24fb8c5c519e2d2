namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Kind of house view; the kinds from Home on sell decor only.
    /// </summary>
    public enum HouseCategory
    {
        None,
        Decor,
        Home,
        PetShop,
        HairDresser,
    }
}
