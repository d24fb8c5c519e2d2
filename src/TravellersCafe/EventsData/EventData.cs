namespace Miraren.TravellersCafe.EventsData
{
    /// <summary>
    /// A model or view event's data. Handlers raise the use count while they run; once nothing uses it the data
    /// goes back to the pool to be filled again.
    /// </summary>
    public abstract class EventData
    {
        int useCount;

        public int UseCount
        {
            get { return useCount; }
        }

        public void IncUseCount()
        {
            useCount++;
        }

        public void DecUseCount()
        {
            useCount--;
            if (useCount <= 0)
            {
                useCount = 0;
                EventDataPool.instance.Release(this);
            }
        }
    }
}
