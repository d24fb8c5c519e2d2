/*
 * Holds the widgets for a skin's level, shard bar and level-up state, and leaves all logic to
 * SkinInfoLevelController. Initialize stores the game and view before the controller sets things
 * up for the skin template id. ShardCount and TemplateId are plain properties that any code may
 * change.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A skin's level and shards, and whether it can level up (SkinInfo part).
    /// </summary>
    public class SkinInfoLevel : MonoBehaviour
    {
        public Animator canLevelUpAnim;
        public Color canLevelUpFillColor;
        public GameObject canLevelUpPanel;
        public Color cannotLevelUpFillColor;
        public Image fillImage;
        public GameObject maxPanel;
        public GameObject panel;
        public GameObject shardValuesPanel;
        public UIProgressBar shardsBar;
        public UITextInt skinLvlText;

        public int ShardCount { get; set; }
        public string TemplateId { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string skinTemplateId)
        {
            Game = game;
            GameView = gameView;
            SkinInfoLevelController.OnInitialize(game, gameView, this, skinTemplateId);
        }

        /// <summary>
        /// Uses the Game and GameView stored by Initialize. instant is true when the caller omits
        /// it.
        /// </summary>
        public void SetShardCount(int shardCount, bool instant = true) => SkinInfoLevelController.SetShardCount(Game, GameView, this, shardCount, instant);
    }
}
