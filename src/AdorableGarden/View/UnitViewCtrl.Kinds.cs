using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows an icon over the unit, made from iconPrefab or a pool and following locIcon.
    /// </summary>
    public class UnitViewCtrlIcon : UnitViewCtrl
    {
        public SkyAssetPrefab iconPrefab;
        public Transform locIcon;
        /// <summary>
        /// The icon holds a button that counts as clicking the unit.
        /// </summary>
        public bool isIconButton;
        public GameObject iconInstance;
    }

    public class UnitViewCtrlHarvesting : UnitViewCtrlIcon
    {
        public Coroutine TimerCoroutine;
    }

    public class UnitViewCtrlOrdering : UnitViewCtrlIcon
    {
        public Coroutine TimerCoroutine;
    }

    public class UnitViewCtrlWaitForCrop : UnitViewCtrlIcon
    {
    }

    /// <summary>
    /// Plays vfxPrefab at locVfx while the unit idles.
    /// </summary>
    public class UnitViewCtrlIdle : UnitViewCtrl
    {
        public SkyAssetPrefab vfxPrefab;
        public Transform locVfx;
        public GameObject vfxInstance;
    }

    /// <summary>
    /// Dresses the unit in its equipped skin; vfxScale sizes the highlight shown on a change.
    /// </summary>
    public class UnitViewCtrlSkin : UnitViewCtrl
    {
        public Vector2 vfxScale = Vector2.one;
    }
}

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Marks a unit that plays the highlight vfx when it enters a room mid-game.
    /// </summary>
    public class UnitViewCtrlEnterVfx : UnitViewCtrl
    {
    }
}
