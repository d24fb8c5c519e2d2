using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The icon over a battle pass guest: the cooldown timer while it waits, the ready panel once
    /// it can be clicked (UnitViewCtrlBattlePassWaitHandler).
    /// </summary>
    public class BattlePassUnitHud : MonoBehaviour
    {
        public GameObject timerPanel;
        public TMP_Text timerText;
        public GameObject readyPanel;
    }
}
