/*
 * Works out an item's sell value from its index within its series and its order value, taking
 * whichever bound is smaller.
 */
using Miraren.Numeric;
using System.Linq;
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
#region Ext
    public class MBItemTemplateExt
    {
        public static int GetSellValue(MBItemTemplate template)
        {
            MBItemSeriesTemplate mbItemSeriesTemplate = MBItemSeriesTemplate.GetById(template.mbSeriesId);
            if(mbItemSeriesTemplate == null) { return 0;}

            int order = mbItemSeriesTemplate.GetItemIndex(template.templateId);
            // For example, index 5 with orderValue 3 gives min(3, 2) = 2, while index 1 gives -1,
            // which is floored to 0.
            return Mathf.Max(0, Mathf.Min(order-2, template.orderValue-1));
        }

    }
#endregion
}
