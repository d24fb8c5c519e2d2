namespace Miraren
{
    /// <summary>
    /// The content settings of the player's test group: dialog prefabs and store links.
    /// </summary>
    public class ABTestData
    {
        public SkyAssetPrefab rateUsDialogPrefab;
        public string rateLinkAndroid;
        public string rateLinkiOS;
        public string rateLinkiOSChina;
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
