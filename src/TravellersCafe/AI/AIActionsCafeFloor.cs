using System;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// A seated guest orders recipeId (at orderedAtUnix) and waits until it is tapped.
    /// </summary>
    public partial class AIActionOrderFood : AIAction
    {
        public string recipeId;
        public long orderedAtUnix;
        public float waitingForOrderSec;

        public AIActionOrderFood(string recipeId, long orderedAtUnix)
        {
            this.recipeId = recipeId;
            this.orderedAtUnix = orderedAtUnix;
        }
    }

    /// <summary>
    /// Cooks recipeId for sec seconds, then serves the guest.
    /// </summary>
    public class AIActionCook : AIAction
    {
        public float sec;
        public string recipeId;

        public AIActionCook(float sec, string recipeId)
        {
            this.sec = sec;
            this.recipeId = recipeId;
        }
    }

    /// <summary>
    /// Drops rewards as items at placementId, carrying prop (what kind of pay it is, which the buffs' pay hooks read);
    /// with autoPickupSec &gt; 0 they are picked up after that delay.
    /// </summary>
    public class AIActionPay : AIAction
    {
        public LootData.Chest[] rewards;
        public string placementId;
        public string groupId;
        public float autoPickupSec;
        public Item.ItemProperty prop;

        public AIActionPay(LootData.Chest[] rewards, string placementId, string groupId, float autoPickupSec)
        {
            this.rewards = rewards;
            this.placementId = placementId;
            this.groupId = groupId;
            this.autoPickupSec = autoPickupSec;
        }
    }

    /// <summary>
    /// The guest leaves angry: recipeId is still locked.
    /// </summary>
    public class AIActionStompOff : AIAction
    {
        public string recipeId;

        public AIActionStompOff(string recipeId)
        {
            this.recipeId = recipeId;
        }
    }

    public class AIActionCampWaitToEnter : AIAction
    {
        public string decorSlotTemplateId;

        public AIActionCampWaitToEnter(string decorSlotTemplateId)
        {
            this.decorSlotTemplateId = decorSlotTemplateId;
        }
    }

    /// <summary>
    /// The camper stays in its tent from startAt until endAt.
    /// </summary>
    public class AIActionCamp : AIAction
    {
        public string decorSlotTemplateId;
        public DateTimeOffset startAt;
        public DateTimeOffset endAt;

        public AIActionCamp(string decorSlotTemplateId, DateTimeOffset startAt, DateTimeOffset endAt)
        {
            this.decorSlotTemplateId = decorSlotTemplateId;
            this.startAt = startAt;
            this.endAt = endAt;
        }
    }

    public class AIActionCampWaitToPay : AIAction
    {
        public string decorSlotTemplateId;

        public AIActionCampWaitToPay(string decorSlotTemplateId)
        {
            this.decorSlotTemplateId = decorSlotTemplateId;
        }
    }

    public class AIActionCampMerchant : AIAction
    {
    }

    /// <summary>
    /// A camper at the tent asks for foodRequest; userAnswerIndex is -1 until the player answers.
    /// </summary>
    public class AIActionFoodRequest : AIAction
    {
        public string decorSlotTemplateId;
        public string foodRequest;
        public int userAnswerIndex = -1;

        public AIActionFoodRequest(string decorSlotTemplateId, string foodRequest)
        {
            this.decorSlotTemplateId = decorSlotTemplateId;
            this.foodRequest = foodRequest;
        }
    }

    public class AIActionFairyAwake : AIAction
    {
    }

    public class AIActionFairySleep : AIAction
    {
    }
}
