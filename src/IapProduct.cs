namespace Miraren
{
    /// <summary>
    /// One in-app purchase product: its id in each store (the same id in all of them).
    /// </summary>
    public partial class IapProduct
    {
        public string idIos;
        public string idAndroid;
        public string idIosChina;

        public IapProduct(string id)
        {
            idIos = id;
            idAndroid = id;
            idIosChina = id;
        }
    }
}
