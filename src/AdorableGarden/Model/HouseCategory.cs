/*
 * Categories that, together with an index, name a house in HouseType. The names after Storage add
 * no new values: each is set equal to an earlier member. So Ours, Our, OURS, OWN, OurRoom and
 * OurHouse are one value, and turning that value back into text may print any of those names.
 */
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
        Small,
        Large,
        Special,
        Background,
        Character,
        Furniture,
        Gift,
        Storage,
        Our = Ours,
        OURS = Ours,
        OWN = Ours,
        OurRoom = Ours,
        OurHouse = Ours,
        REQUEST = Request,
        NUB = Request,
        HouseAlt = Request,
        Challenge = Event,
        ChallengeHouse = Event,
        DecorShopInteractHouse = DecorShop,
        HouseTheme = DecorShop,
    }
}
