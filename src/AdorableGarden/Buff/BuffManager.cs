using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using UnityEngine;

namespace Miraren.AdorableGarden.Buff
{
    public class BuffManager : BuffManagerBase
    {
        public List<Buff> buffs = new List<Buff>();

        /// <summary>
        /// Creates a buff by class name within the Miraren.AdorableGarden.Buff namespace, for
        /// example "BuffPermaX2". An unknown name, a type without a usable constructor, or a type
        /// that isn't a Buff only logs an error and adds nothing.
        /// </summary>
        public void Add(AI.LogicContext context, string buffType, Dictionary<string, object> buffContext = null)
        {
            Type type = Type.GetType("Miraren.AdorableGarden.Buff." + buffType);
            if (type == null)
            {
                Debug.LogError("[BuffManager].Add failed to find buff of type: " + buffType);
                return;
            }
            
            Buff buff = null;
            try
            {
                buff = Activator.CreateInstance(type) as Buff;
            }
            catch (Exception e)
            {
                Debug.LogError("[BuffManager].Add failed to create buff of type: " + buffType + " with error: " + e.Message);
                buff = null;
            }
            if (buff == null)
            {
                Debug.LogError("[BuffManager].Add buff is null type: " + buffType);
                return;
            }
            buff.SetBuffContext(buffContext);
            Add(context, buff);
        }

        /// <summary>
        /// Adds the buff ordered by priority; a Replace buff first removes existing buffs of the same type.
        /// </summary>
        public void Add(AI.LogicContext context, Buff buff)
        {
            if (buff.GetBuffAddProperty() == BuffAddProperty.Replace)
            {
                // 1. We need to remove all existing buff of the same type
                int index = 0;
                // Every existing buff of the exact same runtime type is deactivated and removed
                // first. Subclasses don't count as the same type.
                while (index < buffs.Count)
                {
                    if (buffs[index].GetType() == buff.GetType())
                    {
                        buffs[index].OnBuffDeactivate(context);
                        buffs.RemoveAt(index);
                    }
                    else
                    {
                        index++;
                    }
                }
            }

            int insertIndex = -1;
            // The new buff goes before the first buff of strictly lower priority, so equal
            // priorities keep their insertion order. For example, priorities [5, 3, 3, 1] plus a
            // new 3 give [5, 3, 3, new 3, 1].
            for (int index = 0; index < buffs.Count; ++index)
            {
                if (buff.priority > buffs[index].priority)
                {
                    insertIndex = index;
                    break;
                }
            }
            
            // 2. It's time to add buff into our buff list
            if (insertIndex < 0)
            {
                this.buffs.Add(buff);
            }
            else
            {
                this.buffs.Insert(insertIndex, buff);
            }
            // Activation comes after insertion, so the buff is already in the list when
            // OnBuffActivate runs.
            buff.OnBuffActivate(context);
        }

        /// <summary>
        /// It will loop through all of the buffs to call their updateInternal method and make sure to remove the 
        /// buffs marked to be deleted from the list.
        /// </summary>
        public void OnUpdate(AI.LogicContext context, float deltaTime)
        {
            // The list must not change during this loop, because foreach over a List throws if it
            // does. Removal is deferred to the pass below, which is why buffs call MarkToDelete
            // instead.
            foreach (Buff buff in this.buffs)
            {
                if (!buff.isMarkForDelete)
                {
                    buff.OnBuffUpdate(context, deltaTime);
                }
            }
            
            // Need to delete all of the buffs marked to delete.
            int index = 0;
            // Marked buffs are deactivated and dropped in one pass, including those marked during
            // this frame's updates. The index advances only when nothing was removed.
            while (index < buffs.Count)
            {
                Buff buff = buffs[index];
                if (buff.isMarkForDelete)
                {
                    buff.OnBuffDeactivate(context);
                    buffs.RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }
        }
    }
}
