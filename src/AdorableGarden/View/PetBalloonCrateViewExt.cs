/*
 * Hooks for a pet balloon crate view: initializing only moves it slightly along z, unloading does
 * nothing, and the floor-chosen gardener event fires its Appear animation.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class PetBalloonCrateViewExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, PetBalloonCrateView crateView)
        {
            var position = crateView.transform.localPosition;
            // Only z changes, so the crate keeps its placed x and y while sitting 0.1 units off
            // its parent's plane.
            position.z = -0.1f;
            crateView.transform.localPosition = position;
        }

        public static void OnUnload(BaseGame game, BaseGameView gameView, PetBalloonCrateView crateView)
        {
            
        }

        public static void OnModelEventFloorChoosenGardener(
            BaseGame game,
            BaseGameView gameView,
            PetBalloonCrateView crateView,
            ModelEventFloorChoosenGardenerData eventData)
        {
            crateView.Animator.SetTrigger("Appear");
        }
    }
}
