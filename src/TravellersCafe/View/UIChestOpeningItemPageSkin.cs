namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The chest opening page of a skin reward.
    /// </summary>
    public class UIChestOpeningItemPageSkin : UIChestOpeningItemPage
    {
        public UIShardGain uiShardGain;
    }
}
