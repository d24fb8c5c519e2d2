using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class UIResourceView
    {
        /// <summary>
        /// A blank prefab (the HUD's hidden receiver) has no parts: the counter and the loot receiver are made here.
        /// </summary>
        void Awake()
        {
            uiResource ??= gameObject.AddComponent<UIResource>();
            lootGainReceiver ??= gameObject.AddComponent<LootGainReceiver>();
        }
    }
}
