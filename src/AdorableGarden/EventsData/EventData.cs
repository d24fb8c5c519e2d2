namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// Base of the model and view event data. A handler raises the use count while it runs; when
    /// it drops back to zero the data returns to EventDataPool for reuse.
    /// </summary>
    public abstract class EventData
    {
        public int useCount { get; private set; }

        public void IncUseCount()
        {
            useCount++;
        }

        public void DecUseCount()
        {
            useCount--;
            if (useCount == 0)
            {
                EventDataPool.instance.Release(this);
            }
        }
    }
}
