namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a kind of unit; subclasses are the unit families, which pick its dispatcher.
    /// </summary>
    public partial class UnitTemplate : TemplateBase<UnitTemplate>
    {
        public bool isCanFly;
        public SkyAssetPrefab spritePrefab;
        /// <summary>
        /// A view of the unit's own; without one the view comes from a pool of the units sub-view.
        /// </summary>
        public SkyAssetPrefab viewPrefab;

        public SkyAssetPrefab GetSpritePrefab() => spritePrefab;
        public SkyAssetPrefab GetViewPrefab() => viewPrefab;

        public static UnitTemplate GetUnitById(string templateId)
        {
            return Find(templateId);
        }

        /// <summary>
        /// A flying unit goes straight to its goal instead of along a searched path.
        /// </summary>
        public bool IsCanUnitFly()
        {
            return isCanFly;
        }
    }

    public class GuestUnitTemplate : UnitTemplate
    {
    }

    public class BearGuestUnitTemplate : GuestUnitTemplate
    {
    }

    public class StaffUnitTemplate : UnitTemplate
    {
        public StaffCategory category;
        /// <summary>
        /// What the gardener adds (harvest and move speed, profit, tip chances), one entry a kind.
        /// </summary>
        public Loot.LootChest[] staffBonuses;
    }

    /// <summary>
    /// The trade of a gardener; gear and outfit bonuses name the category they apply to.
    /// </summary>
    public enum StaffCategory
    {
        None,
        Worker,
        Chef,
        Fun,
        Kind,
        Musician,
        Painter,
        Wise,
    }

    public class LegendaryStaffUnitTemplate : StaffUnitTemplate
    {
    }

    public class AvatarUnitTemplate : UnitTemplate
    {
    }

    public partial class PetUnitTemplate : UnitTemplate
    {
        /// <summary>
        /// The sprite prefabs by tier, each tier with its colour options (option 0 is the default); a pet's
        /// tier and colour option pick its sprite, and null (no pet or tier out of range) leaves the default.
        /// </summary>
        public SkyAssetPrefab[][] spritePrefabs;

        public SkyAssetPrefab GetSpritePrefab(Model.Pet pet)
        {
            if (pet == null || spritePrefabs == null || pet.tier < 0 || pet.tier >= spritePrefabs.Length) return null;
            SkyAssetPrefab[] options = spritePrefabs[pet.tier];
            if (options == null || options.Length == 0) return null;
            return pet.opt >= 0 && pet.opt < options.Length ? options[pet.opt] : options[0];
        }
    }

    public class InvestorUnitTemplate : UnitTemplate
    {
    }

    public class FestUnitTemplate : UnitTemplate
    {
    }

    public class PetTrainerUnitTemplate : UnitTemplate
    {
    }

    public class BoostUnitTemplate : UnitTemplate
    {
    }

    public class DailyDecorShopGuestUnitTemplate : UnitTemplate
    {
    }

    public class StoryUnitTemplate : UnitTemplate
    {
        public SkyAssetPrefab transportPrefab;
    }
}
