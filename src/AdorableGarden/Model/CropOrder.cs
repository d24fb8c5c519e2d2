namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A guest's order of count crops of one kind; countLeft drops as gardeners serve them.
    /// </summary>
    public class CropOrder
    {
        public string cropTemplateId;
        public int originalCount;
        public int countLeft;

        public CropOrder(string cropTemplateId, int count)
        {
            this.cropTemplateId = cropTemplateId;
            originalCount = count;
            countLeft = count;
        }
    }
}
