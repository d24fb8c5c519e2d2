
namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A race perk: its kind, its tier and the staff category it favours.
    /// </summary>
    public class RacePerkDef
    {
        public RacePerkType racePerkType;
        public int tier;
        public StaffCategory category;

        public StringParamLoc GetDescription() => RacePerkDefExt.GetDescription(this);
    }

    /// <summary>
    /// A race perk's kind; the AI names each by its effect, the texts by its art.
    /// </summary>
    public enum RacePerkType
    {
        ARTIFACT_FREE_BASE_RACE_PTS,
        ARTIFACT_INCREASE_WALK_SPEED,
        ARTIFACT_INCREASE_CHANCE_INSTANT,
        ARTIFACT_INCREASE_CHANCE_BIGTOP,
        SKYAGRAM_INCREASE_BONUS_GEMS,
        SKYAGRAM_INCREASE_BOX_QUEST_RACEPTS,
        SKYAGRAM_INCREASE_QUEST_TIMER_RACEPTS,
        PlayerXPPerk = ARTIFACT_FREE_BASE_RACE_PTS,
        MoveSpeedPerk = ARTIFACT_INCREASE_WALK_SPEED,
        AutoInstaHarvestPerk = ARTIFACT_INCREASE_CHANCE_INSTANT,
        PerfectTipPerk = ARTIFACT_INCREASE_CHANCE_BIGTOP,
        RacePerkBoostPerk = SKYAGRAM_INCREASE_BONUS_GEMS,
        PlayerLootPerk = SKYAGRAM_INCREASE_BOX_QUEST_RACEPTS,
        QuestsLootPerk = SKYAGRAM_INCREASE_QUEST_TIMER_RACEPTS,
    }
}
