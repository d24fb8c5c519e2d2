/*
 * Base class for timed effects that a manager keeps in a list ordered by priority. The manager
 * calls OnBuffActivate when a buff is added, OnBuffUpdate each frame and OnBuffDeactivate when it
 * is removed, and subclasses override the protected hooks. A buff asks for removal by setting a
 * flag instead of leaving the list itself. An optional key/value context gives each instance its
 * own settings.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.Buff
{
    public abstract class Buff
    {
        /// <summary>
        /// BuffManager puts a new buff before the first one with strictly lower priority, so higher
        /// values run first and equal priorities keep the order they were added in.
        /// </summary>
        public int priority { get; protected set; }

        public long instanceId;
        public bool isMarkForDelete;
        private float secTotalFor10FPS;
        private float secForNext10FPSUpdate;

        public Buff()
        {
            this.instanceId = ++BuffFactory.instanceId;
        }

        private Dictionary<string, object> buffContext;

        public void SetBuffContext(Dictionary<string, object> buffContext)
        {
            this.buffContext = buffContext;
        }

        public string GetBuffContextAsString(string key)
        {
            if (buffContext != null && buffContext.ContainsKey(key) && buffContext[key] is string)
                return (string)buffContext[key];
            return null;
        }

        public T GetBuffContextValue<T>(string key)
        {
            // Returns default(T) when there is no context or the key is absent; a stored value of
            // another type makes the cast throw InvalidCastException.
            if (buffContext != null && buffContext.ContainsKey(key))
                return (T)buffContext[key];
            return default(T);
        }

        public virtual BuffAddProperty GetBuffAddProperty()
        {
            // With Multiple, several buffs of one type can coexist; a Replace override makes
            // BuffManager deactivate and remove existing buffs of the same runtime type first.
            return BuffAddProperty.Multiple;
        }

        /// <summary>
        /// You shouldn't directly remove the buff from the list, instead,
        /// use this method to tell other people that this buff
        /// need to be remove and @BuffManager will remove for you.
        /// </summary>
        public void MarkToDelete()
        {
            isMarkForDelete = true;
        }

        public virtual void OnBuffActivate(AI.LogicContext context)
        { }

        public virtual void OnBuffDeactivate(AI.LogicContext context)
        { }

        public void OnBuffUpdate(AI.LogicContext context, float deltaTime)
        {
            if (this.isMarkForDelete)
                return;

            OnBuffUpdateInternal(context, deltaTime);

            secTotalFor10FPS += deltaTime;
            // The threshold starts at 0, so the first update fires the slow hook at once, and
            // after that it is a random 0.08–0.12 s. Example: at 0.016 s per frame with a 0.1 s
            // threshold, the hook fires on the seventh frame with 0.112 s accumulated.
            if (secTotalFor10FPS >= secForNext10FPSUpdate)
            {
                OnBuffUpdate10FPSInternal(context, secTotalFor10FPS);
                secTotalFor10FPS = 0f;
                secForNext10FPSUpdate = Random.Range(0.08f, 0.12f);
            }
        }

        protected virtual void OnBuffUpdateInternal(AI.LogicContext context, float deltaTime)
        { }

        protected virtual void OnBuffUpdate10FPSInternal(AI.LogicContext context, float deltaTime)
        { }
    }

    public static class BuffFactory
    {
        public static long instanceId = 1;

        public static BuffPermaX2 CreateBuffPermaX2()
        {
            BuffPermaX2 buff = new BuffPermaX2();
            buff.instanceId = instanceId++;
            return buff;
        }
    }
}
