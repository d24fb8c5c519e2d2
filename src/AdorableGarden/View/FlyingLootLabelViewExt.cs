/*
 * Places a pooled flying loot label at a world point, shows the chest's drop count through the
 * localized add-count text, fills its icon from the same chest and fires the Play trigger;
 * unloading needs no cleanup.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Util;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class FlyingLootLabelViewExt
    {
        /// <summary>
        /// Hashed once, so each Initialize call sets the trigger without hashing the name again.
        /// </summary>
        public static readonly int Play = Animator.StringToHash("Play");

        public static void Initialize(
            BaseGame game, 
            BaseGameView gameView, 
            FlyingLootLabelView numberView,
            Vector3 worldPosition,
            LootChest loot)
        {
            numberView.transform.position = worldPosition;
            numberView.Label.text = new StringParamLoc(I2.Loc.ScriptLocalization.Common.AddCount, loot.dropCount.ToString());

            numberView?.IconInfo.Initialize(game, gameView, loot);
            numberView?.Animator.SetTrigger(Play);
        }

        public static void Unload(
            BaseGame game, 
            BaseGameView gameView, 
            FlyingLootLabelView numberView)
        {
        }
    }
}
