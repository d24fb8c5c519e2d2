/*
 * Hit-tests a world-space point against a decor view: it returns true as soon as any 2D collider
 * on the view's selectable object contains the point, and false when there is no selectable object
 * or no collider overlaps it.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class DecorViewController
    {
        #region Methods

        public static bool IsIntersecting(CoreGame game, CoreGameView gameView, DecorView decorView, Vector2 worldPos)
        {
            Collider2D[] colliders = decorView.selectableObj?.GetComponents<Collider2D>();
            if (colliders != null)
            {
                foreach (var collider in colliders)
                {
                    if (collider.OverlapPoint(worldPos))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
