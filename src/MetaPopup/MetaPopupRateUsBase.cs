using System;
using System.Collections;
using Miraren.Account;
using UnityEngine;

namespace Miraren.MetaPopup
{
    /// <summary>
    /// The rate-us prompt: it asks the player for a rating as soon as MetaPopupRateUsBaseExt says it is time.
    /// </summary>
    public class MetaPopupRateUsBase : MonoBehaviour
    {
        public Coroutine executingCoroutine;

        public bool IsReady(dbPlayerData dbPlayerData) => MetaPopupRateUsBaseExt.IsReady(this, dbPlayerData);

        public int GetTargetActions() => MetaPopupRateUsBaseExt.GetTargetActions(this);

        public static void OnPerformTargetAction(int actionValue) => MetaPopupRateUsBaseExt.OnPerformTargetAction(actionValue);

        public void Execute(Action doneCallback)
        {
            executingCoroutine = StartCoroutine(ExecuteRoutine(doneCallback));
        }

        IEnumerator ExecuteRoutine(Action doneCallback)
        {
            yield return MetaPopupRateUsBaseExt.ExecuteInternal(this, doneCallback);
            executingCoroutine = null;
        }

        /// <summary>
        /// The platform's own review prompt; there is none on this device, so it reports false at once.
        /// </summary>
        public IEnumerator ExecuteNative(Action<bool> onResult)
        {
            onResult(false);
            yield break;
        }

        void Update()
        {
            if (IsReady(MetaManager.instance.GetSubManager<PlayerDataSubManager>()?.GetDbPlayerData()))
            {
                Execute(() => SkyDebug.Log("[MetaPopupRateUsBase] Rate-us prompt answered"));
            }
        }
    }
}
