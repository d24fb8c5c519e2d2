/*
 * Seasonal offers reset once a day at 07:00 UTC. A purchase records one buy with a one-day
 * cooldown, then the cooldown is overwritten to end at the close of the current daily window.
 */
using System;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.AI
{
    public abstract class SkyOfferSeasonalController : SkyOfferController
    {
        protected DateTimeOffset GetDailyOfferStartAt()
        {
            // Start is the latest 07:00 UTC at or before now. At 03:00 it is 07:00 the previous
            // day; at 10:00 it is 07:00 today.
            var nowOffsetDate = ServerTimeSubManager.serverTimeUtc;
            var timeZoneOffset = new TimeSpan(0, 0, 0);
            var nowDate = new DateTimeOffset(nowOffsetDate.Date, timeZoneOffset);

            // Note: time zone UTC-7 is used for data date change in puzzle royale data module, therefore we adjust time zone accordingly
            DateTimeOffset adjustedToNextTimeRelative = nowDate.AddHours(7);
            while (adjustedToNextTimeRelative > nowOffsetDate)
            {
                adjustedToNextTimeRelative = adjustedToNextTimeRelative.AddHours(-24);
            }
            while ((nowOffsetDate - adjustedToNextTimeRelative).TotalHours >= 24)
            {
                adjustedToNextTimeRelative = adjustedToNextTimeRelative.AddHours(24);
            }

            return adjustedToNextTimeRelative;
        }

        protected DateTimeOffset GetDailyOfferEndAt()
        {
            var dailyOfferStartAt = GetDailyOfferStartAt();

            DateTimeOffset adjustedDailyOfferEndAt = dailyOfferStartAt.AddHours(24);
            // Start plus 24 hours minus one second, for example 06:59:59 on the following day.
            return adjustedDailyOfferEndAt.AddSeconds(-1);
        }

        public override SkySpecialOfferType GetOfferType()
        {
            return SkySpecialOfferType.PopUpOffer;
        }

        public override void OnOfferPurchased(CoreGame game)
        {
            game.generalStoreManager.AddPurchaseCount(GetOfferId(), 1, 86400L);
            game.generalStoreManager.OverwritePurchaseCountCD(GetOfferId(), GetDailyOfferEndAt());
        }
    }
}
