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
        House,
        HouseAlt,
        Small,
        Large,
        Special,
        Background,
        Character,
        Furniture,
        Gift,
        NUB,
        Storage,
        Our = Ours,
        OURS = Ours,
        OWN = Ours,
        OurRoom = Ours,
        OurHouse = Ours,
        REQUEST = Request,
        ChallengeHouse = Challenge,
        DecorShopInteractHouse = DecorShop,
        HouseTheme = DecorShop,
    }
}
