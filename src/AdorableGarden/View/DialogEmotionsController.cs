using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The emotion art of a speech dialog, one child per emotion; Play shows the one asked for.
    /// </summary>
    public class DialogEmotionsController : MonoBehaviour
    {
        public List<DialogEmotionTag> emotions = new List<DialogEmotionTag>();

        public void Play(DialogEmotions emotionToPlay) => DialogEmotionsControllerExt.Play(this, emotionToPlay);
    }
}
