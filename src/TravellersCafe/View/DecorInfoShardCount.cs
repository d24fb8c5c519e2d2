using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A decor's shards against what its next level takes, with a bar coloured by whether it can level up.
    /// </summary>
    public class DecorInfoShardCount : MonoBehaviour
    {
        public Color canLevelUpFillColor;
        public Color cannotLevelUpFillColor;
        public Image fillImage;
        public bool hideOnNoOwnedShards;
        public GameObject mainPanel;
        public GameObject shardValuesPanel;
        public UIProgressBar shardsBar;

        public int ShardCount { get; set; }

        public CoreGame Game { get; private set; }

        public void Initialize(CoreGame game, string decorTemplateId)
        {
            Game = game;
            DecorInfoShardCountController.OnInitialize(game, this, decorTemplateId);
        }

        public void SetShardCount(int shardCount, bool instant) => DecorInfoShardCountController.SetShardCount(Game, this, shardCount, instant);
    }
}
