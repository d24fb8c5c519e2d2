/*
 * A panel showing a staff's level, heart and story progress. It stores the game and leaves filling
 * its sliders, texts and panels to StaffUnitInfoXpController for the given unit template id.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A staff's level and hearts towards the next one, and its story progress.
    /// </summary>
    public class StaffUnitInfoXp : MonoBehaviour
    {
        public UIObjectPool heartPool;
        public Slider heartsSlider;
        public UITextInt levelText;
        public GameObject maxPanel;
        public GameObject panel;
        public Image storyHeartIcon;
        public UITextInt storyLevelText;
        public GameObject storyPanel;
        public Slider storySlider;
        public UITextInt xpValues;
        public GameObject xpValuesPanel;
        public Slider xpValuesSlider;

        public CoreGame Game { get; private set; }

        public void Initialize(CoreGame game, string unitTemplateId)
        {
            // Game is stored before the controller runs, so it is already set while the controller
            // fills the panel.
            Game = game;
            StaffUnitInfoXpController.OnInitialize(game, this, unitTemplateId);
        }
    }
}
