namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The kinds of live event. Some events go by more than one name (LoveDay/Valentine/VALENTINE, EarthLaunch/EARTH,
    /// eventLanternGacha/GachaLantern): the event controllers and the buffs and popups of one event use different ones.
    /// </summary>
    public enum LiveEventType
    {
        Decoy,
        Harvest,
        Halloween,
        Spooky,
        Winter,
        LoveDay,
        Valentine,
        VALENTINE,
        Easter,
        EarthLaunch,
        EARTH,
        Pride,
        Summer,
        COMMUNITY,
        GachaLantern,
        eventLanternGacha,
        LIVE_EVENT_GACHA_PLANES,
        Spring,
    }
}
