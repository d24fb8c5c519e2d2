using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows an amount of one resource: its icon and count parts (in this object or its children)
    /// redraw whenever it is given a new spec type or count.
    /// </summary>
    public class UIResourceInfo : MonoBehaviour
    {
        public SpecType SpecType { get; private set; }
        public IdleNum Count { get; private set; }
        BaseGame game;

        public void Initialize(BaseGame game, SpecType specType, IdleNum count)
        {
            this.game = game;
            SpecType = specType;
            Count = count;
            foreach (UIResourceInfoIcon icon in GetComponentsInChildren<UIResourceInfoIcon>(true))
            {
                icon.SetResource(game, specType, count);
            }
            foreach (UIResourceInfoCount countInfo in GetComponentsInChildren<UIResourceInfoCount>(true))
            {
                countInfo.SetResource(game, specType, count);
            }
        }

        /// <summary>
        /// Redraws with the same spec type and count, e.g. after the player's holdings changed.
        /// </summary>
        public void Refresh()
        {
            Initialize(game, SpecType, Count);
        }

        public void Unload()
        {
            game = null;
        }
    }
}
