/*
 * Plays an ordered array of CutsceneView objects inside an overlay. Opening starts cutscene 0 and
 * fades a covering canvas group out. Each background click either advances the current cutscene's
 * text or, once it is done, hides it and activates the next. The overlay closes after the last
 * one, and the skip button closes it at once. CurCutsceneIndex is the shared state: a negative
 * value means none is active. It is reset to -1 on unload, so a reopened overlay starts again from
 * cutscene 0.
 */
using DG.Tweening;
using I2.Loc;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class CutscenesOverlayController
    {

        public static void OnOpened(CutscenesOverlay overlay)
        {
            // The coroutine runs on the overlay's own MonoBehaviour, so it stops if that object is
            // deactivated or destroyed.
            overlay.StartCoroutine(HandleCutsceneStart(overlay));
        }

        public static void OnUnload(CutscenesOverlay overlay)
        {
            overlay.CurCutsceneIndex = -1;
        }

        public static void OnBgButtonClick(CutscenesOverlay overlay)
        {
            CutsceneView view = GetCurrentCutscene(overlay);

            // Clicks that arrive before a cutscene starts, or after the index is reset, are
            // ignored.
            if (view == null)
            {
                return;
            }

            // Example: with 3 cutscenes, a click on the finished cutscene 2 fails 3 < 3, so the
            // overlay closes.
            if (CutsceneViewController.IsDone(view))
            {
                // current cutscene is done

                if (overlay.CurCutsceneIndex + 1 < overlay.cutscenes.Length)
                {
                    // got next cutscene text
                    StartCutscene(overlay, overlay.CurCutsceneIndex + 1);
                }
                else
                {
                    OnCutscenesDone(overlay);
                }
            }
            else
            {
                // player is hyper; skip current cutscenes

                CutsceneViewController.OnSkipOrNext(view);
            }
        }

        public static void OnSkipButtonClick(CutscenesOverlay overlay)
        {
            OnCutscenesDone(overlay);
        }

        static IEnumerator HandleCutsceneStart(CutscenesOverlay overlay)
        {
            StartCutscene(overlay, 0);

            // The fade group starts opaque and blocks raycasts, so clicks cannot reach the
            // background button during the fade-in. It stops blocking only after the 0.75 s tween
            // completes.
            overlay.fadeCanvasGroup.blocksRaycasts = true;
            overlay.fadeCanvasGroup.interactable = true;
            overlay.fadeCanvasGroup.alpha = 1;

            Tween t = overlay.fadeCanvasGroup.DOFade(0f, 0.75f).From(1f).Play();

            yield return t.WaitForCompletion();

            overlay.fadeCanvasGroup.blocksRaycasts = false;
            overlay.fadeCanvasGroup.interactable = false;
        }

        static void StartCutscene(CutscenesOverlay overlay, int index)
        {
            // The previous cutscene is hidden first so that only one view is active. This is
            // skipped when no cutscene is current yet.
            if (overlay.CurCutsceneIndex >= 0)
            {
                StopCutscene(overlay, overlay.CurCutsceneIndex);
            }

            overlay.CurCutsceneIndex = index;

            CutsceneView view = overlay.cutscenes[index];
            // The print delay is read from the AB test data each time a cutscene starts, not
            // cached once per overlay.
            view.PrintDelay = ABTestManager.instance.GetData().textPrintDelay;

            view.gameObject.SetActive(true);
            // The view is activated before its first line is typed, so the typer runs on an active
            // object.
            CutsceneViewController.ShowNextText(view);
        }

        static void StopCutscene(CutscenesOverlay overlay, int index)
        {
            // An out-of-range or negative index, or a missing array, makes this a no-op.
            if (overlay.cutscenes == null || index < 0 || index >= overlay.cutscenes.Length)
            {
                return;
            }

            overlay.cutscenes[index].gameObject.SetActive(false);
        }

        static CutsceneView GetCurrentCutscene(CutscenesOverlay overlay)
        {
            if (overlay.cutscenes == null || overlay.CurCutsceneIndex < 0 || overlay.CurCutsceneIndex >= overlay.cutscenes.Length)
            {
                return null;
            }

            return overlay.cutscenes[overlay.CurCutsceneIndex];
        }

        static void OnCutscenesDone(CutscenesOverlay overlay)
        {
            overlay.Close();
        }
    }
}
