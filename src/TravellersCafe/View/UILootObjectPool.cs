using System;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The pools that loot displays come from, one per spec type (UILootObjectPoolController looks them up).
    /// </summary>
    public class UILootObjectPool : MonoBehaviour
    {
        /// <summary>
        /// A spec type and the pool its displays come from.
        /// </summary>
        [Serializable]
        public class Mapping
        {
            public SpecType specType;
            public UIObjectPool pool;
        }

        public Mapping[] mappings = new Mapping[0];
    }
}
