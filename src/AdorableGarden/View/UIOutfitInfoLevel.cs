using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// An outfit's level and its shards toward the next one, tinted by whether it can level up.
    /// </summary>
    public class UIOutfitInfoLevel : UIOutfitInfoPart
    {
        public TMP_Text levelText;
        public TMP_Text shardsCountText;
        public UIProgressBar shardsBar;
        public Graphic[] lockStatusGraphics;
        public Color canLevelColor = Color.green;
        public Color hasShardsColor = Color.white;
        public Color noShardsColor = Color.gray;
        public bool showNumberOnly;

        public override void OnInitialize() => UIOutfitInfoLevelExt.OnInitialize(game, gameView, this);
        public void SetLvlAndShardCount(int level, float shardCount) => UIOutfitInfoLevelExt.SetLvlAndShardCount(game, gameView, this, level, shardCount);
    }
}
