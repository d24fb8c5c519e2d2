/*
 * Limited-time store offers tied to the pet event. The abstract base admits an offer only while
 * the event named by the pet event manager is active, pets are unlocked, and server time lies
 * inside the window its subclass computes. The bear-skin subclass covers the first quarter of the
 * event and the catch-up subclass the last quarter. Each subclass takes its cost from the store
 * template and builds a one-offer set whose bought count comes from the pet event manager's
 * per-offer purchase counts.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;
using System;
using Miraren.Util;
using Miraren.SkyStore;
using Miraren.AdorableGarden.Template;
using I2.Loc;

namespace Miraren.AdorableGarden.AI
{
    public abstract class SkyOfferPetEventGenerator : SkyOfferGenerator
    {
        /// <summary>
        /// Fills the window in Unix seconds, using -1 for both ends when no usable event exists.
        /// </summary>
        protected abstract void GetOfferStartAndEnd(BaseGame game, out long startAt, out long endAt);

        public override bool IsCanGenerate(GardenLogicContext context, List<SkySpecialOfferSetBase> curOfferSets)
        {
            PetEventDef ev = PetEventDef.GetById(context.Game.petEventManager.eventId);
            if (ev == null || !ev.IsActive())
                return false;

            if (!PetEventGardenAISubControllerExt.IsPetsUnlocked(context.Game))
                return false;

            GetOfferStartAndEnd(context.Game, out var startAt, out var endAt);
            long now = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            // Both ends are inclusive. When the window is -1 to -1, now > endAt holds and
            // generation is refused.
            if (startAt > now || now > endAt)
                return false;

            return true;
        }

        public override long GetPopupOfferCD()
        {
            return 0;
        }

        public override bool IsNeedLastChance(LogicContext context)
        {
            return false;
        }

        public override bool IsShowBuyItems()
        {
            return true;
        }
    }

    /// <summary>
    /// Bear-skin bundle offered during the first quarter of the event.
    /// </summary>
    public class SkyOfferPetBearSkinGenerator : SkyOfferPetEventGenerator
    {
        public const string OFFER_ID = "Pet_BearSkin_Offer";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override long GetPopupOfferCD()
        {
            return 0;
        }

        public override LootChest GetOfferCost()
        {
            return SkyStoreTemplate.GetTemplate().petSpecial12.ToLootChest();
        }

        protected override void GetOfferStartAndEnd(BaseGame game, out long startAt, out long endAt)
        {
            // Reads the event from GetActive rather than by the manager's event id, unlike the
            // base check.
            PetEventDef ev = PetEventDef.GetActive();
            startAt = -1;
            endAt = -1;
            if (ev == null)
                return;
            long duration = ev.endAt - ev.startAt;

            startAt = ev.startAt;
            // For example, an event running from 1000 to 401000 lasts 400000 seconds, so the
            // window is 1000 to 101000. The division by 4 is integer division.
            endAt = ev.startAt + duration / 4;
        }

        public override SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context)
        {
            PetEventDef petEventDef = PetEventDef.GetActive();
            PetEventController controller = PetEventController.GetPetEventController(petEventDef.type);
            GetOfferStartAndEnd(context.Game, out var startAt, out var endAt);

            // A single offer with value 7 grants the skin plus 100 pet food and 100 gems. Its
            // description is formatted with 50, 150, the currency text of the event type's
            // controller, and 2.
            var offerSet = new SkySpecialOfferSet("PetBearSkin", new StringParamLoc("Pet Bear Skin"),
                   DateTimeOffset.FromUnixTimeSeconds(startAt),
                   DateTimeOffset.FromUnixTimeSeconds(endAt),
                   new SkySpecialOffer[] {
                        SkySpecialOffer.Create_v1(GetOfferId(), ScriptLocalization.Pet_Event.SkinName,
                            new StringParamLoc(ScriptLocalization.Festival.OfferSkinDesc, 50, 150, controller.GetCurrencyText(), 2),
                            7, 1, GetOfferCost(), new [] {
                                LootChest.ChestSkin("PetBearSkinTemplate", "EVENT_TYPE_PET"), LootChest.ChestPetFood(100),
                                LootChest.ChestGems(100)
                        })
                    });
            foreach (var offer in offerSet.offers)
            {
                int bought = 0;
                // An offer id missing from the purchase dictionary counts as 0 bought.
                if (context.Game.petEventManager.petPurchaseCount.ContainsKey(offer.id))
                    bought = context.Game.petEventManager.petPurchaseCount[offer.id];

                offer.boughtCount = bought;
            }

            return offerSet;
        }

        public override SkyAssetPrefab GetPopupPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundlePrefab, "event/pet/offers/prefabs", "StoreOfferPopup_Pet_BearSkin");
        }
    }

    /// <summary>
    /// Pet food offer available during the last quarter of the event.
    /// </summary>
    public class SkyOfferPetCatchUpGenerator : SkyOfferPetEventGenerator
    {

        public override string GetOfferId()
        {
            return "Pet_CatchUp_Offer";
        }

        public override LootChest GetOfferCost()
        {
            return SkyStoreTemplate.GetTemplate().petSpecial8.ToLootChest();
        }

        public override long GetPopupOfferCD()
        {
            return 0;
        }

        protected override void GetOfferStartAndEnd(BaseGame game, out long startAt, out long endAt)
        {
            PetEventDef ev = PetEventDef.GetById(game.petEventManager.eventId);
            startAt = -1;
            endAt = -1;
            if (ev == null || !ev.IsActive())
                return;
            long duration = ev.endAt - ev.startAt;

            // The multiplication by 3 happens before the division by 4. The same 1000 to 401000
            // event gives a window of 301000 to 401000.
            startAt = ev.startAt + duration * 3 / 4;
            endAt = ev.endAt;
        }

        public override SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context)
        {
            PetEventDef petEventDef = PetEventDef.GetById(context.game.petEventManager.eventId);
            // Returns null instead of building a set when the event is missing or inactive.
            if (petEventDef == null || !petEventDef.IsActive())
                return null;

            PetEventController controller = PetEventController.GetPetEventController(petEventDef.type);
            GetOfferStartAndEnd(context.Game, out var startAt, out var endAt);

            var offerSet = new SkySpecialOfferSet("PetCatchUp", new StringParamLoc("Pet Food Cache"),
                   DateTimeOffset.FromUnixTimeSeconds(startAt),
                   DateTimeOffset.FromUnixTimeSeconds(endAt),
                   new SkySpecialOffer[] {
                        SkySpecialOffer.Create_v1(GetOfferId(), ScriptLocalization.Festival.OfferCatchUpName,
                            ScriptLocalization.Festival.OfferCatchUpDesc,
                            7, 1, GetOfferCost(), new LootChest[] { LootChest.ChestPetFood(1000) })
                    });
            foreach (var offer in offerSet.offers)
            {
                int bought = 0;
                if (context.Game.petEventManager.petPurchaseCount.ContainsKey(offer.id))
                    bought = context.Game.petEventManager.petPurchaseCount[offer.id];

                // The bought count comes from the pet event manager, not from the store's purchase
                // records.
                offer.boughtCount = bought;
            }

            return offerSet;
        }

        public override SkyAssetPrefab GetPopupPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundlePrefab, "event/pet/offers/prefabs", "StoreOfferPopup_Pet_CatchUp");
        }

        public override SkyAssetPrefab GetIconPrefab()
        {
            // Unlike the bear-skin offer, this one also supplies its own HUD button prefab.
            return new SkyAssetPrefab(AssetLoadType.AssetBundlePrefab, "event/pet/offers/prefabs", "StoreOfferHudButton_Pet_CatchUp");
        }
    }
}
