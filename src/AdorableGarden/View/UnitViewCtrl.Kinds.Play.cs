using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// An icon over the unit that the player can tap (the tap counts as clicking the unit).
    /// </summary>
    public class UnitViewCtrlClickable : UnitViewCtrlIcon
    {
    }

    /// <summary>
    /// A tappable boost icon plus vfxPrefab played at locVfx while the unit offers the boost.
    /// </summary>
    public abstract class UnitViewCtrlClickableVfx : UnitViewCtrlClickable
    {
        public SkyAssetPrefab vfxPrefab;
        public Transform locVfx;
        public GameObject VfxInstance;
    }

    public class UnitViewCtrlBoostHarvestSpd : UnitViewCtrlClickableVfx
    {
    }

    public class UnitViewCtrlBoostMvSpd : UnitViewCtrlClickableVfx
    {
    }

    public class UnitViewCtrlInvestorReward : UnitViewCtrlClickableVfx
    {
    }

    /// <summary>
    /// Shows the crop the unit carries as an icon over it.
    /// </summary>
    public class UnitViewCtrlCarryCrop : UnitViewCtrlIcon
    {
    }

    /// <summary>
    /// Shows the sleep icon and plays vfxPrefab at locVfx while the unit hibernates.
    /// </summary>
    public class UnitViewCtrlHibernate : UnitViewCtrlIcon
    {
        public SkyAssetPrefab vfxPrefab;
        public Transform locVfx;
        public GameObject vfxInstance;
    }

    /// <summary>
    /// Shows the current festival's ready-to-drop icon over the festival bear; tapping it counts
    /// as clicking the bear.
    /// </summary>
    public class UnitViewCtrlFestBearReadyToDrop : UnitViewCtrlIcon
    {
    }
}
