/*
 * Shows a bread's icon by placing the bread template's prefab under the anchor, and keeps the
 * bread it was given.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A bread's icon and level.
    /// </summary>
    public partial class BreadInfo : MonoBehaviour
    {
        public UIAnchor anchorBread;

        public Bread Bread { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, Bread bread)
        {
            Bread = bread;
            // The null checks carry through: a null bread, an unknown breadId or a missing anchor
            // sets a null prefab or skips the step instead of throwing.
            anchorBread?.SetPrefab(BreadData.GetBreadById(bread?.breadId)?.breadPrefab);
            anchorBread?.AddChild();
        }
    }
}
