using System.Collections;
using System.Linq;
using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// A short scripted UI animation: after delay it runs for duration, fading its canvasGroup in
    /// (when it has one). Anims sharing an id form a group that is played together.
    /// </summary>
    public class AnimSimple : MonoBehaviour
    {
        public string id;
        public float delay;
        public float duration;
        public CanvasGroup canvasGroup;

        Coroutine playing;

        public bool IsPlaying => playing != null;

        /// <summary>
        /// Plays from the start, restarting a run already going.
        /// </summary>
        public void Play()
        {
            Stop();
            playing = StartCoroutine(Run());
        }

        public void Stop()
        {
            if (playing != null)
            {
                StopCoroutine(playing);
                playing = null;
            }
        }

        /// <summary>
        /// Stops and leaves the object as it rests once played: fully shown.
        /// </summary>
        public void SetToDefault()
        {
            Stop();
            if (canvasGroup != null)
            {
                canvasGroup.alpha = 1f;
            }
        }

        IEnumerator Run()
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                if (canvasGroup != null)
                {
                    canvasGroup.alpha = t / duration;
                }
                yield return null;
            }
            if (canvasGroup != null)
            {
                canvasGroup.alpha = 1f;
            }
            playing = null;
        }

        /// <summary>
        /// The first anim of id on root or below it; null when there is none.
        /// </summary>
        public static AnimSimple GetById(GameObject root, string id)
        {
            return root.GetComponentsInChildren<AnimSimple>(true).FirstOrDefault(anim => anim.id == id);
        }

        /// <summary>
        /// Plays every anim of id on root or below it.
        /// </summary>
        public static void PlayById(GameObject root, string id)
        {
            foreach (AnimSimple anim in root.GetComponentsInChildren<AnimSimple>(true))
            {
                if (anim.id == id)
                {
                    anim.Play();
                }
            }
        }
    }
}
