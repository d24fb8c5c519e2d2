using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The repair charges held, as a count and as filled slots (DailyStreakRepairChargesViewExt).
    /// </summary>
    public class DailyStreakRepairChargesView : MonoBehaviour
    {
        public TMP_Text labelText;
        public TMP_Text countText;
        public DailyStreakChargeSlot[] slots;

        public void Initialize(BaseGame game, BaseGameView gameView) => DailyStreakRepairChargesViewExt.Initialize(game, gameView, this);
    }
}
