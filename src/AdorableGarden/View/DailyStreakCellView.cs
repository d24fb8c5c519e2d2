using System.Collections;
using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One day of the streak calendar: its label and the panel of its mark (DailyStreakCellViewExt).
    /// </summary>
    public class DailyStreakCellView : MonoBehaviour
    {
        public TMP_Text dayLabelText;
        public GameObject currentDayPanel;
        public GameObject emptyPanel;
        public GameObject stampPanel;
        public GameObject patchPanel;
        public GameObject missedPanel;
        public GameObject stampRoot;

        public void Initialize(BaseGame game, BaseGameView gameView, long dayStart) => DailyStreakCellViewExt.Initialize(game, gameView, this, dayStart);

        public IEnumerator PlayLanding() => DailyStreakCellViewExt.PlayLanding(this);
    }
}
