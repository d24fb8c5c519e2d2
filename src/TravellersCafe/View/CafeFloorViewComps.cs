/*
 * Declares empty subclasses of UnitViewComp and DecorViewComp, one for each camp, pet or staff
 * feature, whose separate types are all they add here. Only the outhouse decor adds data, its list
 * of effects.
 */
using UnityEngine;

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
        /// <summary>
        /// The outhouse's effects, one of them shown at a time.
        /// </summary>
        public GameObject[] vfxList = new GameObject[0];
    }

    public class DecorViewCompCampFoodRequest : DecorViewComp
    {
    }
}
