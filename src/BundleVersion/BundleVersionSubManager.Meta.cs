namespace Miraren.BundleVersion
{
    public partial class BundleVersionSubManager
    {
        /// <summary>
        /// The name of the server environment a test build talks to; null for the live one.
        /// </summary>
        public string env;

        public string GetEnv()
        {
            return env;
        }
    }
}
