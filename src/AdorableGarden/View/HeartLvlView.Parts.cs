using UnityEngine;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class HeartLvlView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the level scroller's grid copying a blank level cell, and
        /// the level-up button running its click.
        /// </summary>
        void Awake()
        {
            HeartLvlScroller levels = BlankPrefabParts.Add(this).scroller;
            (transform.Find("LevelUpButton") ?? GardenView.Part<UnityEngine.UI.Button>(transform, "LevelUpButton").transform).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnLevelUpButtonClick);
            if (levels.minorCellPrefab == null)
            {
                // Woken here, so that a view set up before it opens copies a cell with its parts.
                levels.minorCellPrefab = new GameObject("MinorCellPrefab", typeof(RectTransform)).AddComponent<HeartLvlCell>();
                levels.minorCellPrefab.transform.SetParent(levels.transform, false);
                levels.minorCellPrefab.gameObject.SetActive(false);
            }
            BlankPrefabParts.Add(levels);
        }
    }

    public partial class HeartLvlCell
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, with no renderers or graphics to recolour.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            rndrsToChange ??= new RendererSprites[0];
            graphicsToChangeColor ??= new GraphicsColors[0];
        }
    }
}
