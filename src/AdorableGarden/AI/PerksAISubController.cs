using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The room perks of a garden: unlocking one for its cost, confirming which converted perk a perk turns into,
    /// and the ad boost.
    /// </summary>
    public class PerksAISubController : AISubController
    {
        public const string VAR_CONVERTED_PERKS = "convertedPerks";
        public const string VAR_CONVERTED_PERK_SELECTION = "convertedPerkSelection";

        GameLogicContext gameContext => (GameLogicContext)context;

        /// <summary>
        /// Puts the perk in use with the converted perk at perkIndex chosen. Throws for an unknown perk or an index
        /// outside its converted perks.
        /// </summary>
        public void ConfirmGardenPerkSelection(string perkId, int perkIndex)
        {
            CoreGame game = gameContext.game;
            Perk perk = game.gardenPerksManager.GetPerk(perkId);
            if (perk == null)
            {
                throw new UnityException("[PerksAISubController].ConfirmGardenPerkSelection perk not found: " + perkId);
            }
            LootChest[] convertedPerks = perk.GetVar<LootChest[]>(VAR_CONVERTED_PERKS);
            if (convertedPerks == null || perkIndex < 0 || perkIndex >= convertedPerks.Length)
            {
                throw new UnityException($"[PerksAISubController].ConfirmGardenPerkSelection invalid selection {perkIndex} for {perkId}");
            }
            CoreGameExt.UpdatePerk(game, perkId, PerkStatus.InUse, perk.lvl,
                new[] { KeyValueGeneric.Create(VAR_CONVERTED_PERK_SELECTION, perkIndex) });
        }

        /// <summary>
        /// Pays the room perk's cost at the garden's level and puts it in use. Throws for a perk the room does not
        /// offer or a cost the player cannot pay; a perk already in use is left alone.
        /// </summary>
        public void ConsumeCostToUnlockGardenPerk(string perkId)
        {
            CoreGame game = gameContext.game;
            RoomTemplate roomTemplate = RoomTemplate.GetRoomTemplateById(game.room.templateId);
            PerkDef perkDef = roomTemplate?.GetPerkDefById(perkId, game.gardenLvl);
            if (perkDef == null)
            {
                throw new UnityException("[PerksAISubController].ConsumeCostToUnlockGardenPerk no perk def: " + perkId);
            }
            Perk perk = game.gardenPerksManager.GetPerk(perkId);
            if (perk != null && perk.status == PerkStatus.InUse)
            {
                return;
            }
            if (perkDef.cost != null)
            {
                if (!game.IsHaveEnough(perkDef.cost))
                {
                    throw new UnityException("[PerksAISubController].ConsumeCostToUnlockGardenPerk insufficient cost: " + perkDef.cost);
                }
                game.ConsumeCost(perkDef.cost);
            }
            CoreGameExt.UpdatePerk(game, perkId, PerkStatus.InUse, Mathf.Max(1, perk?.lvl ?? 0), null);
        }

        /// <summary>
        /// Shows an ad for the garden's boost and reports whether it was granted; outside a garden there is no boost.
        /// </summary>
        public void WatchAdToBoost(Action<bool> doneCallback)
        {
            if (context is GardenLogicContext gardenContext)
            {
                gardenContext.WatchAdToBoost(doneCallback);
                return;
            }
            SkyDebug.LogWarning("[PerksAISubController].WatchAdToBoost no garden to boost");
            doneCallback?.Invoke(false);
        }
    }
}
