/*
 * Drives one cutscene's list of localized lines. Each advance either finishes the line being typed
 * or moves CurTextIndex forward and types the next entry with the view's PrintDelay. IsDone
 * reports true only once typing has stopped and no later entry exists. OnLateUpdate keeps the next
 * arrow matched to the typing state.
 */
using I2.Loc;
using UnityEngine;
using Miraren.Util;

namespace Miraren.TravellersCafe.View
{
    public static class CutsceneViewController
    {

        public static void OnLateUpdate(CutsceneView view, float deltaTime)
        {
            // The arrow is touched only when its state disagrees with typing, so SetActive is not
            // called every frame.
            if (view.textTyper.IsTyping == view.nextArrow.activeSelf)
            {
                // next arrow figure indicator should be active only if text is done
                view.nextArrow.SetActive(!view.textTyper.IsTyping);
            }
        }

        public static void OnSkipOrNext(CutsceneView view)
        {
            // A tap while a skippable line is still typing completes that line; any other tap
            // advances to the next line.
            if (view.textTyper.IsSkippable() && view.textTyper.IsTyping)
            {
                // Animator triggers fire only if the controller defines them, so views without
                // Skip or Next parameters still work.
                if (view.anim.HasParameter("Skip", AnimatorControllerParameterType.Trigger))
                {
                    view.anim.SetTrigger("Skip");
                }

                view.textTyper.Skip();
            }
            else
            {
                if (view.anim.HasParameter("Next", AnimatorControllerParameterType.Trigger))
                {
                    view.anim.SetTrigger("Next");
                }

                ShowNextText(view);
            }
        }

        public static bool IsDone(CutsceneView view)
        {
            return IsTextTypingDone(view) && !IsHaveNextText(view);
        }

        public static void ShowNextText(CutsceneView view)
        {
            if (!IsHaveNextText(view))
            {
                return;
            }

            // The index is incremented before reading, so the entry typed is always the one after
            // the current index.
            view.CurTextIndex += 1;

            LocalizedString ls = view.textSequence[view.CurTextIndex];
            view.textTyper.TypeText(ls, view.PrintDelay);
        }

        static bool IsTextTypingDone(CutsceneView view)
        {
            return !view.textTyper.IsTyping;
        }

        static bool IsHaveNextText(CutsceneView view)
        {
            // Example: with 3 entries and CurTextIndex 2, 2 + 1 >= 3, so there is no next text.
            if (view.CurTextIndex + 1 >= view.textSequence.Length)
            {
                return false;
            }

            return true;
        }
    }
}
