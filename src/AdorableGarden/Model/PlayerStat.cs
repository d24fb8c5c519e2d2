namespace Miraren.AdorableGarden.Model
{
    public enum PlayerStat
    {
        TotalSecPlayed,
    }
}
