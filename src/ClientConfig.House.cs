namespace Miraren
{
    public partial class ClientConfig
    {
        /// <summary>
        /// The server environment the build talks to ("local", "staging"; anything else is production).
        /// </summary>
        public string env;
    }
}
