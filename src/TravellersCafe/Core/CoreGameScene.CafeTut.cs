namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGameScene
    {
        /// <summary>
        /// A new cafe opens with its chef and its promoter (the intro's speakers; the Oliver tutorial walks the player to
        /// the promoter): both hired, not by the player, so the AI walks them in at once.
        /// </summary>
        void HireStartingStaff()
        {
            game.UnlockStaff("ChefStaffUnitData");
            game.UnlockStaff(CoreGameSettings.GetSettings().staffPromoterTemplateId);
        }
    }
}
