/*
 * Runs the harvest live event. Generate turns the event definition into season data holding a
 * token store and an empty specials set. The special-unit hooks decide when the harvest guest may
 * be chosen, and the overlay methods open the event store. GetPopUpOffersStartAndEnd splits the
 * season into windows, which the popup offer controllers read through GetControllerByEventType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The harvest event: its guest runs the harvest-spice board (BuffHarvest) for harvest tokens, which its store
    /// takes; the popup offers Pet01, Pet02 and Catchup each get a slice of the season.
    /// </summary>
    public class SkyLiveEventHarvestController : SkyLiveEventController
    {
        /// <summary>
        /// The same id is returned by GetEligibileSpecialUnits and GetEventSpecialUnitId and
        /// checked by the weight method, so all three stay consistent through this one constant.
        /// </summary>
        const string SPECIAL_UNIT_ID = "HarvestSpecialUnitData";

        public override LiveEventType GetEventType()
        {
            return LiveEventType.Harvest;
        }

        public override SpecType GetEventTokenType()
        {
            return SpecType.LIVE_EVENT_TOKEN_HARVEST;
        }

        /// <summary>
        /// Both timestamps are unix seconds from the definition. The same start also gives the
        /// event id, so the specials set, the store and every store offer share one prefix.
        /// </summary>
        public override LiveEventSeasonData Generate(CoreGame game, LiveEventDefData defData)
        {
            var startAt = DateTimeOffset.FromUnixTimeSeconds(defData.startAt);
            var endAt = DateTimeOffset.FromUnixTimeSeconds(defData.endAt);
            // The event overlay's daily specials: none.
            var offerSet = new SkySpecialOfferSet(GetEventId(startAt) + "_EVENT_SPECIALS", string.Empty, startAt, endAt, new SkySpecialOfferRow());
            return new LiveEventSeasonData(defData) { eventTokenType = GetEventTokenType(), eventStore = GenerateEventStore(game, startAt, endAt), eventOfferSet = offerSet };
        }

        /// <summary>
        /// The store sells each decor priced in harvest tokens once, at its price, named by its slot.
        /// </summary>
        SkySpecialOfferSet GenerateEventStore(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
        {
            string eventId = GetEventId(startAt);
            var offers = new List<SkySpecialOffer>();
            foreach (DecorData decor in DecorData.GetAll())
            {
                // Only the first harvest-token entry in a decor's costs counts. A decor with null
                // costs yields null here and is skipped. For example, a decor costing 1,500
                // harvest tokens plus coins becomes an offer costing 1,500 harvest tokens, and the
                // coin part is dropped.
                LootData.Chest cost = decor.costs?.FirstOrDefault(chest => chest.specType == GetEventTokenType());
                if (cost != null)
                {
                    // Each offer's id is the event id and the decor template id joined by an
                    // underscore. boughtCount is 1, which equals maxPurchaseCount, when the decor
                    // is already unlocked, and 0 otherwise.
                    offers.Add(new SkySpecialOffer
                    {
                        id = eventId + "_" + decor.templateId,
                        name = string.Empty,
                        desc = DecorSlotData.GetDecorSlotByTemplateId(decor.decorSlotId).name,
                        cost = LootData.Chest.ChestEventTokenHarvest(cost.dropCount),
                        buy = new[] { LootData.Chest.ChestDecor(decor.templateId) },
                        boughtCount = game.IsDecorUnlocked(decor.templateId) ? 1 : 0,
                        maxPurchaseCount = 1,
                        offerPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "liveevent/staticstore/shared/prefabs", "LiveEventStaticStoreItemCellView"),
                    });
                }
            }
            // Offers follow the order of DecorData.GetAll(). If no decor costs harvest tokens, the
            // store row is empty.
            return new SkySpecialOfferSet(eventId + "_Store", string.Empty, startAt, endAt, new SkySpecialOfferRow(offers));
        }

        /// <summary>
        /// The harvest guest, once the event is unlocked.
        /// </summary>
        public override string[] GetEligibileSpecialUnits(CoreGame game)
        {
            // Returns null, not an empty array, while the event is locked.
            return IsEventUnlocked(game) ? new[] { SPECIAL_UNIT_ID } : null;
        }

        /// <summary>
        /// Other units keep weight 1; the harvest guest gets 0 unless this event is active, then 0, 2, 4 or 20
        /// for 0 to 3 visit charges.
        /// </summary>
        public override float GetChooseSpecialUnitMultiplier(CoreGame game, string unitId)
        {
            // Any other unit keeps weight 1 before any event lookup, so a missing event never
            // zeroes other guests.
            if (unitId != SPECIAL_UNIT_ID)
            {
                return 1f;
            }
            LiveEventDefData defData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            // The weight is 0 when no definition matches the current event id, when that event is
            // of another type, or when it is not active.
            if (defData == null || defData.eventType != GetEventType() || !defData.IsActive())
            {
                return 0f;
            }
            // RefreshAndGetVisitCharges is only reached once all the checks above pass.
            int charges = (Buff.BuffLibrary.GetBuffById("BuffHarvest") as Buff.BuffHarvest).RefreshAndGetVisitCharges(game);
            return MathUtil.GetInterpolationValue(new Vector2(0f, 0f), new Vector2(1f, 2f), new Vector2(2f, 4f), new Vector2(3f, 20f), charges);
        }

        protected override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, "liveevent/staticstore/harvest/prefabs", "LiveEventButtonView_Harvest");
        }

        /// <summary>
        /// A click opens the overlay in normal mode and returns at once. Unlike the last-chance
        /// handler, it does not wait for the overlay to close.
        /// </summary>
        public override void OnNotificationClickedAIHandler(GameLogicContext context, LiveEventSeasonData seasonData)
        {
            OpenOverlay(context, seasonData, false);
        }

        /// <summary>
        /// A coroutine that opens the overlay in last-chance mode and yields one frame at a time
        /// until it closes. A null overlay ends it at once through the ?? false.
        /// </summary>
        public override IEnumerator OnLastChanceHandler(GameLogicContext context, LiveEventSeasonData seasonData)
        {
            LiveEventStaticStoreOverlay overlay = OpenOverlay(context, seasonData, true);
            while (overlay?.isOpen ?? false)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Initialize runs before Open, and the close callback is attached before Open, so the
        /// callback is in place however soon the overlay closes. OnEventOverlayOpen runs after
        /// Open.
        /// </summary>
        LiveEventStaticStoreOverlay OpenOverlay(GameLogicContext context, LiveEventSeasonData seasonData, bool isLastChance)
        {
            var prefab = new SkyAssetPrefab(AssetLoadType.Bundle, "liveevent/staticstore/harvest/prefabs", "LiveEventOverlay_Harvest");
            var overlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<LiveEventStaticStoreOverlay>(prefab);
            overlay.Initialize(context.game, context.view, seasonData, isLastChance);
            overlay.AppendOnCloseOneTimeCallback(delegate
            {
                // Releases the AI pause lock under this controller's key before reporting the
                // close to the event.
                context.ai.DecPauseLock("SkyLiveEventHarvestController");
                OnEventOverlayClose(context.game);
            });
            overlay.Open();
            OnEventOverlayOpen(context.game);
            return overlay;
        }

        public override string GetEventSpecialUnitId()
        {
            return SPECIAL_UNIT_ID;
        }

        public override long GetEventSpecialUnitNextShowAt(CoreGame game)
        {
            return 0L;
        }

        /// <summary>
        /// Pet01 runs over 0-33% of the season, Pet02 over 33-66% and Catchup over 66-95%.
        /// </summary>
        public override void GetPopUpOffersStartAndEnd(CoreGame game, string popupOfferId, out long startAt, out long endAt)
        {
            // An offer id not listed in the switch keeps from and to at 0, so its start and end
            // both equal the season start.
            int from = 0, to = 0;
            switch (popupOfferId)
            {
                case "EventPopupHarvestPet01": to = 33; break;
                case "EventPopupHarvestPet02": from = 33; to = 66; break;
                case "EventPopupHarvestCatchup": from = 66; to = 95; break;
            }
            LiveEventSeasonData season = game.liveEventManager.liveEventSeasonData;
            // With no season data, the start and the length are both 0, so both results are 0.
            long seasonStart = season?.startAt ?? 0;
            SkyNum length = (SkyNum)(double)((season?.endAt ?? 0) - seasonStart);
            // Example: a season from 1,000 to 101,000 has length 100,000. Pet02 then runs from
            // 1,000 + 33,000 = 34,000 to 1,000 + 66,000 = 67,000, each product rounded to whole
            // seconds.
            startAt = seasonStart + (length * SkyNumUtil.Percent(from)).RoundToLong();
            endAt = seasonStart + (length * SkyNumUtil.Percent(to)).RoundToLong();
        }
    }
}
