using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UITowerGameView
    {
        /// <summary>
        /// A blank prefab has no parts: the grid, the rewards widget, the pet's place, the camera (which
        /// the canvas is seen by), the canvas group and the screen transition are made here.
        /// </summary>
        void Awake()
        {
            if (UITowerGridView == null)
            {
                BlankPrefabParts.Add(this);
                Canvas.worldCamera = eventCamera;
            }
        }
    }

    public partial class UITowerGridView
    {
        /// <summary>
        /// A blank prefab has no parts: the grid, the line text, the current-line frame and the
        /// line cell the grid copies are made here.
        /// </summary>
        void Awake()
        {
            if (enhancedGrid == null)
            {
                BlankPrefabParts.Add(this);
            }
            CellPrefab = CellPrefab ?? UITowerGameUtils.LoadPrefab(nameof(UITowerGridLineView));
        }
    }

    public partial class UITowerGridLineView
    {
        /// <summary>
        /// A blank prefab has no parts: the boxes' pool, the dim layer and the loot overlay are made here.
        /// </summary>
        void Awake()
        {
            if (BoxesPool == null)
            {
                BlankPrefabParts.Add(this);
            }
        }
    }

    public partial class UITowerGridBoxView
    {
        /// <summary>
        /// A blank prefab has no parts: the loot group and info, the button (its click picks the
        /// box) and the box's world view are made here.
        /// </summary>
        void Awake()
        {
            if (button == null)
            {
                BlankPrefabParts.Add(this);
            }
            MyWorldViewPrefab = MyWorldViewPrefab ?? UITowerGameUtils.LoadPrefab(nameof(UITowerGridBoxWorldView));
        }
    }

    public partial class UITowerGridBoxWorldView
    {
        /// <summary>
        /// A blank prefab has no parts: the sprite selectors (blank box and hole sprites), the
        /// question mark and the animator are made here.
        /// </summary>
        void Awake()
        {
            if (animator == null)
            {
                BlankPrefabParts.Add(this);
                BoxSpriteSelector.sprites = new Sprite[4];
                HoleSpriteSelector.sprites = new Sprite[2];
                BoxSpriteSelector.gameObject.AddComponent<SpriteRenderer>();
                HoleSpriteSelector.gameObject.AddComponent<SpriteRenderer>();
            }
        }
    }

    public partial class UITowerRewardsWidget
    {
        /// <summary>
        /// A blank prefab has no parts: the claim and give-up buttons (each click asks to exit) and the loot
        /// items' pool are made here.
        /// </summary>
        void Awake()
        {
            if (LootItemsPool == null)
            {
                BlankPrefabParts.Add(this);
                ClaimButton.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(OnExitButtonClick);
                GiveUpButton.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(OnExitButtonClick);
            }
        }
    }

    public partial class UITowerItemView
    {
        /// <summary>
        /// A blank prefab has no parts: the loot, bomb and cross groups, the chest info and icon and
        /// the follower are made here.
        /// </summary>
        void Awake()
        {
            if (LootInfo == null)
            {
                BlankPrefabParts.Add(this);
            }
        }
    }
}
