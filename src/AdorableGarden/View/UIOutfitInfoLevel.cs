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
        public Color canLevelColor = new Color(0f, 1f, 0f, 1f);
        public Color hasShardsColor = Color.white;
        public Color noShardsColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public bool showNumberOnly;

        public override void OnInitialize() => UIOutfitInfoLevelExt.OnInitialize(game, gameView, this);
        public void SetLvlAndShardCount(int level, float shardCount) => UIOutfitInfoLevelExt.SetLvlAndShardCount(game, gameView, this, level, shardCount);
    }
}
