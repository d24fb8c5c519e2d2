/*
 * Returns the dynamic tooltip built by the buff that BuffLibrary finds for the given id.
 */
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.Buff {
	public static class BuffManagerCore {
		public static DynamicTooltip GetDynamicTooltip(string buffId) {
			var buff = BuffLibrary.GetBuffById(buffId);
			var tooltip = buff.GetDynamicTooltip();
			return tooltip;
		}
	}
}
