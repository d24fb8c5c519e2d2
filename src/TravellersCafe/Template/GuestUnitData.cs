namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A guest's template: its index in the guest book, what unlocks it (a RecipeID requirement names its
    /// favourite dish) and the star level whose dishes it likes otherwise.
    /// </summary>
    public class GuestUnitData : UnitData
    {
        public LootData.Chest[] unlockRequirements;
        public long effectiveStarLvl;

        public GuestUnitData(string templateId, float movespeed, int guestIndex, long effectiveStarLvl = 0) : base(templateId, movespeed, true)
        {
            this.guestIndex = guestIndex;
            this.effectiveStarLvl = effectiveStarLvl;
            unitViewComps = new[] { typeof(View.UnitViewCompCafeOrderFood), typeof(View.UnitViewCompAngry) };
        }
    }

    /// <summary>
    /// A guest that visits only for a limited time; it has no favourite dish.
    /// </summary>
    public class LimitedTimeGuestUnitData : GuestUnitData
    {
        public LimitedTimeGuestUnitData(string templateId, float movespeed, int guestIndex) : base(templateId, movespeed, guestIndex)
        {
        }
    }
}
