using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A state the player can tap; a tap sets isClicked and the unit's action reacts to it.
    /// </summary>
    public class UnitStateClickable : UnitState
    {
        public bool isClicked;
    }

    public class UnitStateIdle : UnitState
    {
    }

    public class UnitStateHarvesting : UnitState
    {
        public float harvestSec;
        public float originalHarvestSec;

        public UnitStateHarvesting(float harvestSec)
        {
            this.harvestSec = harvestSec;
            originalHarvestSec = harvestSec;
        }
    }

    /// <summary>
    /// A gardener carrying a harvested crop worth value to its buyer.
    /// </summary>
    public class UnitStateCarryCrop : UnitState
    {
        public string cropTemplateId;
        public LootChest value;

        public UnitStateCarryCrop(string cropTemplateId, LootChest value)
        {
            this.cropTemplateId = cropTemplateId;
            this.value = value;
        }
    }

    public class UnitStateCarryHoney : UnitState
    {
        public IdleNum honeyValue;

        public UnitStateCarryHoney(IdleNum honeyValue)
        {
            this.honeyValue = honeyValue;
        }
    }

    /// <summary>
    /// A sleeping little bear: a tap wakes every sleeper (state Awoken), which then go back to bed.
    /// </summary>
    public class UnitStateHibernate : UnitStateClickable
    {
        public static class State
        {
            public const int Initial = 0;
            public const int Awoken = 1;
        }

        public int state = State.Initial;
    }

    public class UnitStateWaitToOrder : UnitState
    {
        public float secLeft;
        public bool isComplete;

        public UnitStateWaitToOrder(float secLeft)
        {
            this.secLeft = secLeft;
        }
    }

    public class UnitStateOrdering : UnitState
    {
        public float secLeft;
        public float originalSec;
    }

    public class UnitStateWaitForCrop : UnitState
    {
        public List<CropOrder> orders;
        public float startedAt;

        public UnitStateWaitForCrop(List<CropOrder> orders, float startedAt)
        {
            this.orders = orders;
            this.startedAt = startedAt;
        }
    }

    /// <summary>
    /// A visitor's offer: status is below 0 while it waits (secLeft runs down), 0 while its dialog
    /// is open and above 0 once taken.
    /// </summary>
    public class UnitStateOffer : UnitState
    {
        public int status = -1;
        public float secLeft;

        public UnitStateOffer(float secLeft)
        {
            this.secLeft = secLeft;
        }
    }

    public class UnitStateInvestorReward : UnitStateOffer
    {
        public enum EnumStatus
        {
            Dismiss = -1,
            DialogCanSee = 0,
            ClaimBuyAcquireGoldFinish = 1,
        }

        public LootChest cachedReward;

        public UnitStateInvestorReward(float secLeft) : base(secLeft)
        {
        }
    }

    public class UnitStateBoostHarvestSpd : UnitStateOffer
    {
        public enum EnumStatus
        {
            Dismiss = -1,
            DialogCanSee = 0,
            ClaimFinish = 1,
        }

        public UnitStateBoostHarvestSpd(float secLeft) : base(secLeft)
        {
        }
    }

    public class UnitStateBoostMvSpd : UnitStateOffer
    {
        public enum EnumStatus
        {
            Dismiss = -1,
            DialogCanSee = 0,
            ClaimFinish = 1,
        }

        public UnitStateBoostMvSpd(float secLeft) : base(secLeft)
        {
        }
    }

    /// <summary>
    /// A dialog or mini-game stage: status is below 0 while undecided, 0 when refused or in play
    /// and above 0 when accepted or over.
    /// </summary>
    public class UnitStateWithStatus : UnitState
    {
        public int status = -1;
    }

    public class UnitStateFestConfirmDialog : UnitStateWithStatus
    {
    }

    public class UnitStateFestMiniGame : UnitStateWithStatus
    {
    }

    public class UnitStatePetTrainer : UnitStateWithStatus
    {
    }

    public class UnitStateStoryWaitForClick : UnitStateWithStatus
    {
    }

    public class UnitStateBattlePassWaitForClick : UnitStateWithStatus
    {
    }

    public class UnitStateFestWaitForClick : UnitStateClickable
    {
        public float secLeft;

        public UnitStateFestWaitForClick(float secLeft)
        {
            this.secLeft = secLeft;
        }
    }

    public class UnitStateFestBearReadyToDrop : UnitStateClickable
    {
    }

    public class UnitStateFestAFKBearReward : UnitState
    {
        public SpecType specType;
        public IdleNum maxValue;
        public IdleNum cachedValue;
    }

    public class UnitStateDecorShopGuestWaitForClick : UnitStateClickable
    {
    }

    public class UnitStateNeighborWait : UnitState
    {
    }

    public class UnitStateBattlePassCDWait : UnitState
    {
        public long waitUntil;

        public UnitStateBattlePassCDWait(long waitUntil)
        {
            this.waitUntil = waitUntil;
        }
    }
}
