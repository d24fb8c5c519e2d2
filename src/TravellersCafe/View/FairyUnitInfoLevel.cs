/*
 * Keeps a fairy's level widgets and hands setup and shard changes to FairyUnitInfoLevelController,
 * passing the CoreGame kept from Initialize.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A fairy's level and whether it can level up (FairyUnitInfo part).
    /// </summary>
    public class FairyUnitInfoLevel : MonoBehaviour
    {
        public Animator canLevelUpAnim;
        public Color canLevelUpFillColor;
        public GameObject canLevelUpPanel;
        public Color cannotLevelUpFillColor;
        public Image fillImage;
        public UITextInt lvlText;
        public GameObject maxPanel;
        public GameObject shardValuesPanel;
        public UIProgressBar shardsBar;

        public int ShardCount { get; set; }

        public CoreGame Game { get; private set; }

        public void Initialize(CoreGame game, string unitTemplateId)
        {
            // SetShardCount passes this stored Game to the controller, so Initialize must run
            // before any SetShardCount call.
            Game = game;
            FairyUnitInfoLevelController.OnInitialize(game, this, unitTemplateId);
        }

        /// <summary>
        /// The instant flag is handed to the controller unchanged, together with the count.
        /// </summary>
        public void SetShardCount(int shardCount, bool instant) => FairyUnitInfoLevelController.SetShardCount(Game, this, shardCount, instant);
    }
}
