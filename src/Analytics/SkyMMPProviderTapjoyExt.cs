/*
 * Forwards first-purchase, purchase, star-milestone and tutorial-completion events to the
 * offerwall sub-manager. Each method does nothing if that sub-manager is not registered.
 */
using Miraren.Ads;
using Miraren.TravellersCafe.Template;


using Debug = SkyDebug;

namespace Miraren.Analytics
{
    public static class SkyMMPProviderTapjoyExt
    {
        public static void LogFirstPurchase(SkyMMPProviderTapjoy mmpProvider)
        {
            MetaManager.instance.GetSubManager<SkyOfferwallSubManager>()?.LogEvent("FirstPurchase", 1);
        }

        public static void LogPurchase(SkyMMPProviderTapjoy mmpProvider, string productId, string currencyCode, double price)
        {
            MetaManager.instance.GetSubManager<SkyOfferwallSubManager>()?.LogPurchase(productId, currencyCode, price);
        }

        static int[] targetStars = new int[] {30, 50, 100, 200, 500, 1000};

        public static void LogStars(SkyMMPProviderTapjoy mmpProvider, long oldStar, long newStar)
        {
            var submanager = MetaManager.instance.GetSubManager<SkyOfferwallSubManager>();
            for (int i = 0; i < targetStars.Length; i++)
            {
                int targetStar = targetStars[i];
                // Each threshold fires once when the change crosses it, and one jump can cross
                // several: old 40 and new 120 log STAR_50 and STAR_100.
                if (oldStar < targetStar && newStar >= targetStar)
                {
                    submanager?.LogEvent($"STAR_{targetStar}", 1);
                }
            }
        }

        public static void LogTutorialComplete(SkyMMPProviderTapjoy mmpProvider, string tutorialId)
        {
            // Only completing the last basic tutorial counts; other tutorial ids are ignored.
            if (tutorialId == CoreGameSettings.GetSettings().lastBasicTutorialId)
            {
                MetaManager.instance.GetSubManager<SkyOfferwallSubManager>()?.LogEvent("TutorialComplete", 1);
            }
        }
    }

}
