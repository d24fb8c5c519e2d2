using Miraren.TravellersCafe.View;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// The scene's shared UI pools: the loot views (normal and small) that chest icons without their own pool
    /// take from.
    /// </summary>
    public class UIData : MonoBehaviourSingleton<UIData>
    {
        public UILootObjectPool lootObjectPool;
        public UILootObjectPool smallLootObjectPool;
    }
}
