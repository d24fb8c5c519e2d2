using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Marks one emotion's art under a DialogEmotionsController.
    /// </summary>
    public class DialogEmotionTag : MonoBehaviour
    {
        public DialogEmotions emotion;
    }
}
