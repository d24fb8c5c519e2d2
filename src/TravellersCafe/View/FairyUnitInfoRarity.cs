/*
 * Rarity widget for one fairy template. Initialize stores the game and then lets
 * FairyUnitInfoRarityController fill the star pool and the rarity text; nothing is forwarded after
 * that.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A fairy's rarity (FairyUnitInfo part).
    /// </summary>
    public class FairyUnitInfoRarity : MonoBehaviour
    {
        public UIObjectPool rarityStarPool;
        public TMP_Text rarityText;

        public CoreGame Game { get; private set; }

        public void Initialize(CoreGame game, string unitTemplateId)
        {
            Game = game;
            FairyUnitInfoRarityController.OnInitialize(game, this, unitTemplateId);
        }
    }
}
