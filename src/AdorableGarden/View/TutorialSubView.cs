/*
 * Creates the tutorial view on first use: the first read of TutorialView builds a new child object
 * named TutorialView under this transform. Every later read returns that same component.
 */
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Holds the garden's tutorial overlay under the meta view.
    /// </summary>
    public class TutorialSubView : MonoBehaviour
    {
        TutorialView tutorialView;

        public TutorialView TutorialView
        {
            get
            {
                // Unity's == null is also true for a destroyed component, so a view destroyed
                // elsewhere is rebuilt on the next read.
                if (tutorialView == null)
                {
                    tutorialView = new GameObject("TutorialView").AddComponent<TutorialView>();
                    tutorialView.transform.SetParent(transform, false);
                }
                return tutorialView;
            }
        }
    }
}
