using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class HeadsUpDisplaySubView
    {
        /// <summary>
        /// Puts an event's button on the HUD and shows it; GetButton finds it from then on.
        /// </summary>
        public void AddButton(Component button)
        {
            if (button == null)
            {
                return;
            }
            button.transform.SetParent(transform, false);
            button.gameObject.SetActive(true);
        }

        /// <summary>
        /// Takes an event's button off the HUD and hides it, so it does not stay once its event ends.
        /// </summary>
        public void RemoveButton(Component button)
        {
            if (button == null || button.transform.parent != transform)
            {
                return;
            }
            button.gameObject.SetActive(false);
            button.transform.SetParent(null, false);
        }
    }
}
