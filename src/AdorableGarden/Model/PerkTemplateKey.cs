namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Shared perk template ids the code names.
    /// </summary>
    public enum PerkTemplateKey
    {
        WatchAdBoostSharedPerkTemplate,
    }
}
