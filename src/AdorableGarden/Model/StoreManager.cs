using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's store state: the product purchases confirmed by the store.
    /// </summary>
    public class StoreManager
    {
        public List<string> confirmedProductIds = new List<string>();

        public void Copy(StoreManager copy) => StoreManagerExt.Copy(this, copy);
    }
}
