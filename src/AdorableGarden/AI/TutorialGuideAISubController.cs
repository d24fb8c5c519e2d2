/*
 * Base for guides that count as tutorials. IsTrigger first consults the skip-tutorials setting and
 * only then asks the subclass's IsTriggerWhenEnabled. IsSaveLock returns true for every subclass.
 * IsSkipTutorialsSetting always returns false, so each tutorial's trigger rests entirely on its
 * own IsTriggerWhenEnabled.
 */
namespace Miraren.AdorableGarden.AI
{
    public abstract class TutorialGuideAISubController : GuideAISubController
    {
        //============================================================================
        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            if (IsSkipTutorialsSetting()) return false;
            return IsTriggerWhenEnabled(gardenContext, yardContext, houseContext);

        }

        //============================================================================
        public override bool IsSaveLock()
        {
            return true;
        }

        //============================================================================
        public static bool IsSkipTutorialsSetting()
        {
            return false;
        }

        //============================================================================
        public abstract bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext);
    }
}
