using System;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A merge-board item: its series and its place in the series' order.
    /// </summary>
    public partial class MBItemTemplate : TemplateBase<MBItemTemplate>
    {
        public string mbSeriesId;
        public int orderValue;
        public int bubbleCost;
        public bool isCanDel;

        public static MBItemTemplate GetById(string templateId)
        {
            return Find(templateId);
        }

        public int GetSellValue() => MBItemTemplateExt.GetSellValue(this);
    }

    /// <summary>
    /// A series of merge-board items, from the first to the final merge.
    /// </summary>
    public partial class MBItemSeriesTemplate : TemplateBase<MBItemSeriesTemplate>
    {
        public string[] mbItemIds = new string[0];

        public static MBItemSeriesTemplate GetById(string templateId)
        {
            return Find(templateId);
        }

        public int GetItemIndex(string mbItemId)
        {
            return Array.IndexOf(mbItemIds, mbItemId);
        }

        public bool IsFinalItem(string mbItemId)
        {
            return mbItemIds.Length > 0 && mbItemIds[mbItemIds.Length - 1] == mbItemId;
        }
    }
}
