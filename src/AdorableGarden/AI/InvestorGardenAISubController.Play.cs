namespace Miraren.AdorableGarden.AI
{
    public partial class InvestorGardenAISubController
    {
        /// <summary>
        /// The admin (test) switch for the fast investor: the investor comes back after a few seconds.
        /// </summary>
        static bool adminIsFastInvestor;

        public static bool GetAdminIsFastInvestor() => adminIsFastInvestor;

        public static void SetAdminIsFastInvestor(bool isFast) => adminIsFastInvestor = isFast;
    }
}
