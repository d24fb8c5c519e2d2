namespace Miraren
{
    /// <summary>
    /// The content settings of the player's test group: dialog prefabs and store links.
    /// </summary>
    public partial class ABTestData
    {
        public SkyAssetPrefab rateUsDialogPrefab;
        public string rateLinkAndroid;
        public string rateLinkiOS;
        public string rateLinkiOSChina;
        /// <summary>
        /// Seconds between typed characters in cutscenes.
        /// </summary>
        public float textPrintDelay = 0.02f;
    }

    public class ABTestManager : MonoBehaviourSingleton<ABTestManager>
    {
        public ABTestData data = new ABTestData();

        public ABTestData GetData()
        {
            return data;
        }
    }
}
