/*
 * Holds the template id string that identifies the crate item.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.Util;

public static class ItemUtil
{
	public const string ITEM_ID_CRATE = "CrateItemTemplate";
}
