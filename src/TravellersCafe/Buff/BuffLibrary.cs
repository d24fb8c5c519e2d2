/*
 * Resolves buff ids to shared Buff instances, creating each one by reflection on first request and
 * caching it for later calls.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using System;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffLibrary
    {
        private static Dictionary<string,Buff> buffCollection = new ();
        /// <summary>
        /// The id must be the simple class name of a type in the Miraren.TravellersCafe.Buff
        /// namespace that has a public parameterless constructor, e.g. "BuffFairyGrowCritAlmond";
        /// an unknown name makes Type.GetType return null and CreateInstance throw. Every caller of
        /// one id gets the same instance, including its moveState.
        /// </summary>
        public static Buff GetBuffById(string buffId)
        {
            if (!buffCollection.ContainsKey(buffId))
            {
                string buffFullyQualified = "Miraren.TravellersCafe.Buff." + buffId;
                SkyDebug.Log("[BuffLibrary].GetBuffById Creating Buff: " + buffFullyQualified);
                // A type that isn't a Buff becomes null through the as cast, and that null is
                // cached.
                Buff buff = Activator.CreateInstance(Type.GetType(buffFullyQualified)) as Buff;

                buffCollection.Add(buffId, buff);
            }
                
            if (buffCollection.ContainsKey(buffId))
            {
                return buffCollection[buffId];
            }
            
            return null;
        }

    }
}
