using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// Base of the sub-managers MetaManager keeps on its object: each frame it waits until IsReadyToInit,
    /// runs OnInit once, then ticks OnUpdate.
    /// </summary>
    public abstract class MetaSubManager : MonoBehaviour
    {
        bool isInit;

        public bool IsInit()
        {
            return isInit;
        }

        protected virtual bool IsReadyToInit()
        {
            return true;
        }

        protected abstract void OnInit();

        protected virtual void OnUpdate()
        {
        }

        void Update()
        {
            if (!isInit)
            {
                if (!IsReadyToInit())
                {
                    return;
                }
                OnInit();
                isInit = true;
            }
            OnUpdate();
        }
    }
}
