using System.Collections.Generic;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The festival the player is in: its purchases (whole event and today's), the special guest,
    /// the bear's accrued currency and the festival skins the units wear.
    /// </summary>
    public partial class FestivalManager : EventManagerBase
    {
        public Dictionary<string, int> eventPurchaseCount = new Dictionary<string, int>();
        public Dictionary<string, int> dailyEventPurchaseCount = new Dictionary<string, int>();
        public long lastDailyPurchaseResetAt;
        public SpecialGuestCharges specialGuest = new SpecialGuestCharges();
        public BearCurrency bearCurrency = new BearCurrency();
        public FestivalSkinsManager skinsManager = new FestivalSkinsManager();

        public override void ResetToNewEvent(string eventId)
        {
            base.ResetToNewEvent(eventId);
            eventPurchaseCount.Clear();
            dailyEventPurchaseCount.Clear();
            specialGuest = new SpecialGuestCharges();
            bearCurrency = new BearCurrency();
            skinsManager = new FestivalSkinsManager();
        }

        public int GetPurchaseCount(string offerId)
        {
            return GetCount(eventPurchaseCount, offerId);
        }
    }

    /// <summary>
    /// The festival bear's currency: what it has gathered, and when gathering started (Unix
    /// seconds; -1 while stopped).
    /// </summary>
    public class BearCurrency
    {
        public IdleNum cachedValue = IdleNum.zero;
        public long cdStartAt = -1;
    }

    /// <summary>
    /// The festival skin each unit wears, by unit template id.
    /// </summary>
    public class FestivalSkinsManager
    {
        public Dictionary<string, string> equippedSkins = new Dictionary<string, string>();

        /// <summary>
        /// Equips a skin on a unit; a null or empty skin id takes it off.
        /// </summary>
        public void SetSkin(string unitId, string skinId)
        {
            if (string.IsNullOrEmpty(skinId))
            {
                equippedSkins.Remove(unitId);
                return;
            }
            equippedSkins[unitId] = skinId;
        }

        public string GetEquippedSkinId(string unitId)
        {
            string skinId;
            return unitId != null && equippedSkins.TryGetValue(unitId, out skinId) ? skinId : null;
        }
    }
}
