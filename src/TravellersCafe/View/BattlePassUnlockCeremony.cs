using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The ceremony shown when a battle pass tier is unlocked.
    /// </summary>
    public class BattlePassUnlockCeremony : UIOverlay
    {
    }
}
