using System;
using System.Collections;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static partial class TutorialViewExt
    {
        public partial struct Placement
        {
            /// <summary>
            /// The guides' form: clickedObjectMove is the hand's offset from the clicked object (none when null),
            /// clickedObjectSize the size the hand shows at, clickedObjectRot its rotation.
            /// </summary>
            public Placement(Vector2? clickedObjectMove = null, float clickedObjectSize = 0f, float clickedObjectRot = 0f)
            {
                localPos = clickedObjectMove ?? Vector2.zero;
                zRot = clickedObjectRot;
                forceScale = clickedObjectSize;
            }
        }

        /// <summary>
        /// The tapping hand as the challenge guides call it: clickCallback gets true only for a
        /// tap, and the hand stops waiting once canStopWaiting turns true.
        /// </summary>
        public static IEnumerator ShowTappingHand(this TutorialView view, BaseGame game, BaseGameView gameView, Func<MonoBehaviour> targetFunc, Placement placement,
            Action<bool> clickCallback, Func<bool> canStopWaiting)
        {
            return view.ShowTappingHand(game, gameView, targetFunc, placement, (Camera)null, canStopWaiting, clickCallback);
        }
    }
}
