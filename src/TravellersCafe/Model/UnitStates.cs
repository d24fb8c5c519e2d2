namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A seated guest shows its order of recipeId; a tap sets isDone.
    /// </summary>
    public class UnitStateOrderingFood : UnitState
    {
        public string recipeId;
        public bool isDone;
    }

    /// <summary>
    /// The guest's recipeId is cooking from start to end.
    /// </summary>
    public class UnitStateCafeCooking : UnitState
    {
        public string recipeId;
        public System.DateTimeOffset start;
        public System.DateTimeOffset end;
        public bool isDone;
    }

    /// <summary>
    /// The guest stomps off, angry that recipeId is locked, since angryAtUnix.
    /// </summary>
    public partial class UnitStateAngry : UnitState
    {
        public string recipeId;
        public long angryAtUnix;

        public UnitStateAngry(string recipeId, long angryAtUnix)
        {
            this.recipeId = recipeId;
            this.angryAtUnix = angryAtUnix;
        }
    }

    /// <summary>
    /// A state that waits for the player to tap the unit.
    /// </summary>
    public class UnitStateClickable : UnitState
    {
        public bool isClicked;
    }

    public class UnitStateCampWaitAtTent : UnitStateClickable
    {
    }

    public class UnitStateCampWaitToPay : UnitStateClickable
    {
    }

    public class UnitStateCamping : UnitState
    {
        public System.DateTimeOffset endAt;
    }

    public class UnitStateCampMerchant : UnitState
    {
    }

    /// <summary>
    /// A camper asks for the dish foodRequest.
    /// </summary>
    public class UnitStateCampFoodRequest : UnitState
    {
        public string foodRequest;
    }

    public class UnitStateUsingBath : UnitState
    {
    }

    public class UnitStateUsingOuthouse : UnitState
    {
    }

    public class UnitStateFairySleep : UnitState
    {
    }

    /// <summary>
    /// The promoter dances; the next guest comes when cdSecLeft of originalCD runs out.
    /// </summary>
    public class UnitStatePromoterDance : UnitState
    {
        public float cdSecLeft;
        public float originalCD;
    }

    public class UnitStatePromoterWaitForClick : UnitStateClickable
    {
    }

    /// <summary>
    /// The icebreaker holds spadeCount shovels until tapped.
    /// </summary>
    public class UnitStateIcebreakerWaitToPay : UnitStateClickable
    {
        public int spadeCount;
    }
}
