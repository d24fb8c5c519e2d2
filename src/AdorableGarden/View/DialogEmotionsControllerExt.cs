/*
 * Shows one emotion on a dialog emotions view. Each entry whose emotion equals the requested one
 * is switched on and its animator, if it has one, is reset to the first frame. Every other entry
 * is switched off.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    ///
    /// Extension methods relating to showing emotions for dialog systems.
    ///
    public class DialogEmotionsControllerExt
    {
        public static void Play(DialogEmotionsController emotionsView, DialogEmotions emotionToPlay)
        {
            var emotions = emotionsView.emotions;
            foreach (var emotion in emotions)
            {
                if (emotionToPlay != emotion.emotion)
                {
                    emotion.gameObject.SetActive(false);
                }
                else
                {
                    emotion.gameObject.SetActive(true);
                    var anim = emotion.GetComponent<Animator>();
                    if(anim != null)
                    {
                        // Rebind followed by Update(0) restarts the animation from its first frame
                        // each time the same emotion is played again.
                        anim.Rebind();
                        anim.Update(0f);
                    }
                }
            }
        }
    }
}
