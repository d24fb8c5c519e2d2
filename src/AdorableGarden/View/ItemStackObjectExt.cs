/*
 * Holds the sorting-layer and animator-trigger rules for one stacked item: the Consume trigger
 * lifts the sprite to the Default sorting layer, while every other trigger, including the hide
 * trigger and the Reset played on enable, puts it on Background. Destroy returns pooled items to
 * their pool and destroys the GameObject of items without one.
 */
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class ItemStackObjectExt
    {
        public static readonly int foregroundLayer = SortingLayer.NameToID("Default");
        public static readonly int backgroundLayer = SortingLayer.NameToID("Background");

        public const string TRIGGER_HIDE = "Remove";
        public const string TRIGGER_CONSUME = "Consume";
        public const string TRIGGER_RESET = "Reset";

        public static void OnEnable(ItemStackObject item)
        {
            item.PlayTrigger(TRIGGER_RESET);
        }

        public static void PlayTrigger(ItemStackObject item, string trigger)
        {
            if (trigger == TRIGGER_CONSUME)
            {
                item.sprite.sortingLayerID = foregroundLayer;
            }
            else
            {
                item.sprite.sortingLayerID = backgroundLayer;
            }

            // Items without an animator still get their sorting layer changed.
            item.animator?.SetTrigger(trigger);
        }

        public static void Destroy(ItemStackObject item)
        {
            item.IsAnimating = false;
            if (item.poolChild != null)
            {
                // Pooled items go back to the background layer before release, so a consumed item
                // does not come back from the pool in front.
                item.sprite.sortingLayerID = backgroundLayer;
                item.poolChild.Release();
            }
            else
            {
                Object.Destroy(item.gameObject);
            }
        }

        public static void OnDestroyEvent(ItemStackObject item)
        {
            Destroy(item);
        }
    }
}
