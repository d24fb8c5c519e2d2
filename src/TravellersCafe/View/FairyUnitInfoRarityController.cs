/*
 * Shows a fairy's rarity as a row of pooled star objects and a localized label. Common, Rare and
 * Epic map to one, two and three stars and their matching text.
 */
using I2.Loc;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class FairyUnitInfoRarityController
    {
        #region Methods

        public static void OnInitialize(CoreGame game, FairyUnitInfoRarity infoRarity, string unitTemplateId)
        {
            FairyUnitData fairyUnitData = FairyUnitData.GetById(unitTemplateId);
            if (fairyUnitData == null) { return; }

            int rarityStars = 0;
            string rarityString = null;
            // A rarity outside these three cases leaves zero stars and a null label.
            switch (fairyUnitData.rarity)
            {
                case FairyUnitData.Rarity.Common:
                    rarityStars = 1;
                    rarityString = ScriptLocalization.Rarity.Common;
                    break;
                case FairyUnitData.Rarity.Rare:
                    rarityStars = 2;
                    rarityString = ScriptLocalization.Rarity.Rare;
                    break;
                case FairyUnitData.Rarity.Epic:
                    rarityStars = 3;
                    rarityString = ScriptLocalization.Rarity.Epic;
                    break;
            }

            if (infoRarity.rarityStarPool != null)
            {
                // Releasing the pooled stars before taking new ones lets a repeat call replace the
                // row instead of adding to it.
                infoRarity.rarityStarPool.ReleaseAll();
                for (int i = 0; i < rarityStars; ++i)
                {
                    infoRarity.rarityStarPool.Get();
                }
            }

            infoRarity.rarityText?.SetText(rarityString);
        }

        #endregion
    }
}
