namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompCampBath : UnitViewComp
    {
    }

    public class UnitViewCompCampOuthouse : UnitViewComp
    {
    }

    public class UnitViewCompCampMerchant : UnitViewComp
    {
    }

    public class UnitViewCompPetAnim : UnitViewComp
    {
    }

    public partial class UnitViewCompStaffSkin : UnitViewComp
    {
    }

    public class DecorViewCompCampBath : DecorViewComp
    {
    }

    public class DecorViewCompCampOuthouse : DecorViewComp
    {
    }

    public class DecorViewCompCampFoodRequest : DecorViewComp
    {
    }
}
