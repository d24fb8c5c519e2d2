using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class DecorSlotSelectView
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: a view for each of up to three decor picks;
        /// and hides its close button: the pick ends by its choice (a close alone left the tier paid for and
        /// its pick lost), and while its close is hidden it refuses a close asked otherwise (a tap on the
        /// dimmed background).
        /// </summary>
        void Awake()
        {
            if (lootChoiceViews == null || lootChoiceViews.Length == 0)
            {
                JoinCloseButton();
                CloseButton.gameObject.SetActive(false);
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
