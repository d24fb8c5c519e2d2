/*
 * On first access, finds or makes the StoryView it hosts. It searches its children, inactive ones
 * included, and if none is found it builds a bare StoryView under itself. The result is cached for
 * later gets.
 */
using UnityEngine;

namespace Miraren.View
{
    /// <summary>
    /// Holds the story view under the meta view.
    /// </summary>
    public class StorySubView : MonoBehaviour
    {
        StoryView storyView;

        public StoryView StoryView
        {
            get
            {
                // Unity's null check is also true for a destroyed view, so a view destroyed after
                // caching is found or built again.
                if (storyView == null)
                {
                    storyView = GetComponentInChildren<StoryView>(true);
                }
                if (storyView == null)
                {
                    storyView = new GameObject("StoryView").AddComponent<StoryView>();
                    storyView.transform.SetParent(transform, false);
                }
                return storyView;
            }
        }
    }
}
