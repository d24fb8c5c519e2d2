using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Shows one decor slot, with its view components (icons, child objects).
    /// </summary>
    public partial class DecorView : CafeObjectView
    {
        public List<DecorViewComp> comps = new List<DecorViewComp>();

        /// <summary>
        /// The part of the decor that takes taps (its 2D colliders).
        /// </summary>
        public SelectableObject selectableObj;

        public string DecorSlotId => instanceId;

        public bool IsIntersecting(CoreGame game, CoreGameView gameView, Vector2 worldPos) => DecorViewController.IsIntersecting(game, gameView, this, worldPos);
    }
}
