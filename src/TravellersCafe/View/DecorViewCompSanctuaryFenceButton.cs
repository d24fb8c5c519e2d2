namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The sanctuary fence's icon button.
    /// </summary>
    public class DecorViewCompSanctuaryFenceButton : DecorViewCompUIIcon
    {
        public int updateFrameCount;
    }
}
