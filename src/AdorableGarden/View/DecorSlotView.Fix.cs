using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class DecorSlotView
    {
        /// <summary>
        /// The room the slot stands in.
        /// </summary>
        public RoomView RoomView { get; set; }

        /// <summary>
        /// Makes the part its prefab would hold and does not: the anchor its decor sprite goes in.
        /// </summary>
        void Awake()
        {
            if (anchorDecorSprite == null)
            {
                GameObject part = new GameObject("AnchorDecorSprite");
                part.transform.SetParent(transform, false);
                anchorDecorSprite = part.AddComponent<UIAnchor>();
            }
        }

        /// <summary>
        /// The yard view's entry: places the slot in its room.
        /// </summary>
        public void Initialize(YardGame game, YardGameView gameView, RoomView roomView, string decorSlotId, PlacementSettings placementSettings)
        {
            RoomView = roomView;
            Initialize(game, gameView, decorSlotId, placementSettings);
        }
    }
}
