namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// One piece of a decor set: the decor and the slot it is built in.
    /// </summary>
    public class DecorSetItem
    {
        public string decorSlotId;
        public string decorId;

        public DecorSetItem(string decorSlotId, string decorId)
        {
            this.decorSlotId = decorSlotId;
            this.decorId = decorId;
        }
    }
}
