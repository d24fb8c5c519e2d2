namespace Miraren.SkyStore
{
    /// <summary>
    /// The greenhouse price point between greenhouse_8 and greenhouse_10.
    /// </summary>
    public partial class SkyStoreTemplate
    {
        public IapProduct greenhouse_9;
    }
}
