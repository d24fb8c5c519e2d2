using System;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One item of a stack (such as pet food) flying from the first point of its curve to the last
    /// over duration seconds; on arrival it calls onDone and goes back to the pool it came from.
    /// </summary>
    public partial class ItemStackFlyUp : MonoBehaviour
    {
        public Transform[] curve;
        public CurveFollow curveFollow;
        public float duration = 0.5f;
        public Action onDone;

        float elapsed;

        void OnEnable()
        {
            elapsed = 0f;
        }

        void Update()
        {
            elapsed += Time.deltaTime;
            float progress = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            if (curveFollow != null)
            {
                curveFollow.progress = progress;
                curveFollow.UpdateTransform();
            }
            if (progress < 1f)
            {
                return;
            }
            Action done = onDone;
            onDone = null;
            done?.Invoke();
            UIObjectPool pool = GetComponentInParent<UIObjectPool>();
            if (pool != null)
            {
                pool.Release(this);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
