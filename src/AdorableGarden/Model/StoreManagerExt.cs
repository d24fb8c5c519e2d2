/*
 * Replaces original's confirmed product ids with those held by copy; a null copy leaves original
 * unchanged.
 */
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
  public static class StoreManagerExt
  {
    public static void Copy(StoreManager original, StoreManager copy)
    {
      if (copy == null)
        return;

      original.confirmedProductIds.Clear();
      original.confirmedProductIds.AddRange(copy.confirmedProductIds);
    }
  }
}
