namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The sanctuary barn's icon, where sent items fly to.
    /// </summary>
    public class DecorViewCompSanctuaryBarnItemReceiver : DecorViewCompUIIcon
    {
    }
}
