using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The page of a shard reward: its cards fly onto the shard counter.
    /// </summary>
    public class UIChestOpeningItemPageShard : UIChestOpeningItemPage
    {
        public UIShardGain uiShardGain;

        protected override void Awake()
        {
            base.Awake();
            uiShardGain = uiShardGain ?? gameObject.AddComponent<UIShardGain>();
        }
    }
}
