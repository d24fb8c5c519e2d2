namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Who greets from a lounge seat; a visiting party's two avatars sit at avatar placements 2
    /// and 3, after the player's own two.
    /// </summary>
    public enum GreetingType
    {
        partyYou = 2,
        partyPartner = 3,
    }
}
