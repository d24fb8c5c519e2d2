namespace Miraren
{
    /// <summary>
    /// The content settings of the player's test group: dialog prefabs and store links.
    /// </summary>
    public partial class ClientData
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
        public ClientData data = new ClientData();

        public ClientData GetData()
        {
            return data;
        }
    }
}
