namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A festival, in calendar order; the controllers and offer generators also go by older names.
    /// </summary>
    public enum FestivalType
    {
        Valentine,
        Spring,
        Easter,
        MothersDay,
        Pride,
        Summer,
        School,
        Fall,
        Spooky,
        Lantern,
        Winter,
        NewYear,
        ValentineFestival = Valentine,
        SpringFestival = Spring,
        FestPride = Pride,
        PrideFestival2023 = Pride,
        SummerFestival2 = Summer,
        SummerFestival2023 = Summer,
        FestSchool = School,
        SchoolFestival2023 = School,
        FESTIVAL_FALL = Fall,
        FestSpooky = Spooky,
        SpookyFestival2023 = Spooky,
        WINTER = Winter,
        WinterFestival2023 = Winter,
    }
}
