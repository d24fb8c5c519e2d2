namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// Base of the model and view event data. A handler raises the use count while it runs, so
    /// pooled data is not handed out again while in use.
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
        }
    }
}
