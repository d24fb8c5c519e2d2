/*
 * Lets the player collect the gifts held by the stork special unit, whose UnitStateStorkGift keeps
 * loot, claimed and revealed flags in arrays sharing one index. StorkClaimGift grants one gift by
 * index, StorkClaimAll grants every unclaimed gift, and StorkDone marks the state finished. Each
 * first finds the unit and checks that it is in the gift state, throwing otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Model;
using Chest = LootData.Chest;

//```PROTECTED REGION ID(Miraren.TravellersCafe.AI.SpecialUnitSubControllerExtension) ENABLED START```
//```PROTECTED REGION END```

namespace Miraren.TravellersCafe.AI {

	public static class SpecialUnitSubControllerExtension {

		//```PROTECTED REGION ID(Miraren.TravellersCafe.AI.SpecialUnitSubController.StorkClaimGift) ENABLED START```
        public static Chest StorkClaimGift(GameLogicContext context, int index) {
            // The unit is found through the template id stored on the unit data named
            // "StorkSpecialUnitData".
            UnitData data = UnitData.GetUnitById("StorkSpecialUnitData");
            Unit unit = context.game.GetUnitByTemplateId(data.templateId);
            if (unit == null) {
                throw new UnityException("[SpecialUnitSubControllerExtension].StorkClaimGift failed to find StorkSpecialUnitData");
            }

            // Claiming is only valid while the unit is in the gift state.
            if (unit.unitState == null || !(unit.unitState is UnitStateStorkGift)) {
                throw new UnityException("[SpecialUnitSubControllerExtension].StorkClaimGift called when unitState is not UnitStateStorkGift");
            }

            UnitStateStorkGift giftState = unit.unitState as UnitStateStorkGift;
            // index is checked against loots only, so isClaimed and isRevealed must be at least as
            // long.
            if (index < 0 || index >= giftState.loots.Length) {
                throw new UnityException("[SpecialUnitSubControllerExtension].StorkClaimGift index out of range: " + index);
            }

            // A second claim on the same index throws instead of granting the loot twice.
            if (giftState.isClaimed[index]) {
                throw new UnityException("[SpecialUnitSubControllerExtension].StorkClaimGift index already claimed: " + index);
            }

            // Flags are set before GrantLoot, so the slot already counts as claimed if granting
            // throws.
            giftState.isClaimed[index] = true;
            giftState.isRevealed[index] = true;
            Chest loot = giftState.loots[index];
            context.game.GrantLoot(loot, null, null, isCustomLootGainView: false, fromContext: null);

            return loot;
        }
        //```PROTECTED REGION END```

        //```PROTECTED REGION ID(Miraren.TravellersCafe.AI.SpecialUnitSubControllerExtension) ENABLED START```
        public static Chest[] StorkClaimAll(GameLogicContext context) {
            // Here the string is passed directly as the template id.
            Unit unit = context.game.GetUnitByTemplateId("StorkSpecialUnitData");
            if (unit == null) {
                throw new UnityException("[SpecialUnitSubControllerExtension].StorkOpenGift failed to find StorkSpecialUnitData");
            }

            if (unit.unitState == null || !(unit.unitState is UnitStateStorkGift)) {
                throw new UnityException("[SpecialUnitSubControllerExtension].StorkOpenGift called when unitState is not UnitStateStorkGift");
            }

            UnitStateStorkGift giftState = unit.unitState as UnitStateStorkGift;
            List<Chest> claimedRewards = new List<Chest>();
            // Claims in index order, skipping claimed slots; the result holds only newly granted
            // loot and is empty when all were claimed before.
            for (int i = 0; i < giftState.loots.Length; i++) {
                if (!giftState.isClaimed[i]) {
                    claimedRewards.Add(giftState.loots[i]);
                    giftState.isClaimed[i] = true;
                    giftState.isRevealed[i] = true;
                    context.game.GrantLoot(giftState.loots[i], null, null, isCustomLootGainView: false, fromContext: null);
                }
            }

            return claimedRewards.ToArray();
        }

        /// <summary>
        /// Only sets isDone; unclaimed gifts stay unclaimed and nothing is granted.
        /// </summary>
        public static void StorkDone(GameLogicContext context) {
            Unit unit = context.game.GetUnitByTemplateId("StorkSpecialUnitData");
            if (unit == null) {
                throw new UnityException("[SpecialUnitSubControllerExtension].StorkOpenGift failed to find StorkSpecialUnitData");
            }

            if (unit.unitState == null || !(unit.unitState is UnitStateStorkGift)) {
                throw new UnityException("[SpecialUnitSubControllerExtension].StorkOpenGift called when unitState is not UnitStateStorkGift");
            }

            UnitStateStorkGift giftState = unit.unitState as UnitStateStorkGift;
            giftState.isDone = true;
        }
        //```PROTECTED REGION END```
	}
}
