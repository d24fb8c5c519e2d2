using System.Collections.Generic;
using Miraren.Numeric;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A special guest waiting for the player to tap it.
    /// </summary>
    public class UnitStateSpecialWaitForClick : UnitStateClickable
    {
    }

    /// <summary>
    /// A special guest talking (its dialog is playing).
    /// </summary>
    public class UnitStateDialog : UnitState
    {
    }

    /// <summary>
    /// A special guest getting its visit ready (a game or a request is being set up).
    /// </summary>
    public class UnitStateSpecialUnitSetup : UnitState
    {
    }

    /// <summary>
    /// A story guest waiting to be tapped to start its chapter.
    /// </summary>
    public class UnitStateStory : UnitStateClickable
    {
        public string storyId;

        public UnitStateStory(string storyId)
        {
            this.storyId = storyId;
        }
    }

    /// <summary>
    /// A decor slot holding the next chapter until tapped.
    /// </summary>
    public class DecorSlotStateStory : DecorSlotState
    {
        public string storyId;
        public bool isClicked;
    }

    /// <summary>
    /// The stork's three hidden gifts: which were revealed and claimed; isDone once the visit is over.
    /// </summary>
    public class UnitStateStorkGift : UnitState
    {
        public LootData.Chest[] loots;
        public bool[] isRevealed;
        public bool[] isClaimed;
        public bool isDone;
    }

    /// <summary>
    /// The moon rabbit's dish quiz: its requests in order, the one asked now and the rewards won so far.
    /// </summary>
    public class UnitStateMoonRabbit : UnitState
    {
        /// <summary>
        /// One question: the recipes offered, which one is right, the ones already picked wrongly, and the reward.
        /// </summary>
        public class FoodRequest
        {
            public StringParamLoc requestLine;
            public string[] recipeIds;
            public short answerIndex;
            public bool[] isChosen;
            public LootData.Chest reward;
        }

        public FoodRequest[] foodRequests;
        public int curRequestIndex;
        public bool isNameRevealed;
        public LootData.Chest totalRewards;
    }

    /// <summary>
    /// The bubble mouse's slider game: its reward segments, the attempt played, the slider speed and the
    /// rewards and tiers won so far.
    /// </summary>
    public class UnitStateBubbleMouseGame : UnitState
    {
        /// <summary>
        /// A segment of the slider: its share of the range, its reward and reward tier.
        /// </summary>
        public class BubbleState
        {
            public SkyNum weight;
            public LootData.Chest reward;
            public int rewardTier;

            public BubbleState(SkyNum weight, LootData.Chest reward, int rewardTier)
            {
                this.weight = weight;
                this.reward = reward;
                this.rewardTier = rewardTier;
            }
        }

        public List<BubbleState> bubbleStates;
        public int maxAttempts;
        public int curAttempt;
        public int curTierSum;
        public SkyNum speed;
        public LootData.Chest curRewards;
    }

    /// <summary>
    /// The star alpaca burying its stars.
    /// </summary>
    public class UnitStateStarAlpacaHidingTreasures : UnitState
    {
    }

    /// <summary>
    /// The star hunt running, with secLeft seconds to go.
    /// </summary>
    public class UnitStateStarAlpacaFindTreasures : UnitState
    {
        public float secLeft;
    }

    /// <summary>
    /// The wheat lion performing: cdSecLeft of originalCD seconds left, and when flour last dropped at each
    /// placement point (engine seconds).
    /// </summary>
    public class UnitStateWheatLionPerform : UnitState
    {
        public float cdSecLeft;
        public float originalCD;
        public Dictionary<string, float> lastDropAt;
    }
}
