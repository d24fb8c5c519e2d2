namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary pot's icon while what grows in it can be harvested.
    /// </summary>
    public class DecorViewCompSanctuaryPotCanHarvest : DecorViewCompUIIcon
    {
    }
}
