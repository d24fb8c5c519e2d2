// Stand-in for the ironSource ads SDK (IronSource.Agent): a rewarded video is always available unless a test sets NoFill.
public class IronSource
{
    public static readonly IronSource Agent = new IronSource();

    public bool NoFill;

    public bool isRewardedVideoAvailable() => !NoFill;
}
