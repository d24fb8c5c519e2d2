using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class DecorSlotSelectView
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: a view for each of up to three decor picks.
        /// </summary>
        void Awake()
        {
            if (lootChoiceViews == null || lootChoiceViews.Length == 0)
            {
                lootChoiceViews = new DecorLootChoiceView[3];
                for (int i = 0; i < lootChoiceViews.Length; i++)
                {
                    GameObject part = new GameObject("DecorLootChoiceView" + i);
                    part.transform.SetParent(transform, false);
                    lootChoiceViews[i] = part.AddComponent<DecorLootChoiceView>();
                }
            }
        }
    }
}
