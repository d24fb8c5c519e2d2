/*
 * Kinds of idle stat, numbered in the order declared, from FoodPerSec as 0 to Coin as 12.
 */
namespace Miraren.AdorableGarden.Model
{
    public enum IdleStatsType
    {
        FoodPerSec,
        FlowerHarvestSpd,
        FlowerMvSpd,
        MAX_GEM_COLLECT_TIME,
        MAX_COIN_COLLECT_TIME,
        MAX_WOOD_COLLECT_TIME,
        MAX_EXP_COLLECT_TIME,
        HarvestSpd,
        TipAmountMax,
        UIC,
        RACE_TOKEN_MOVE_SPEED_ALIGNED_MUL,
        PriceMul,
        Coin,
    }
}
