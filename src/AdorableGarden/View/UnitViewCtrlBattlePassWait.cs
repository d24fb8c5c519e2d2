using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Battle pass guest waiting for its cooldown: the icon over the unit shows the wait, and a
    /// vfx made from vfxPrefab follows locVfx (UnitViewCtrlBattlePassWaitHandler).
    /// </summary>
    public class UnitViewCtrlBattlePassWait : UnitViewCtrlIcon
    {
        public SkyAssetPrefab vfxPrefab;
        public Transform locVfx;
        public GameObject VfxInstance { get; set; }
    }
}
