namespace Miraren.AdorableGarden.View
{
    public partial class ResourceViewList
    {
        /// <summary>
        /// Lets go of the resource views, as when the list is destroyed (the story choice overlay
        /// unloads its own).
        /// </summary>
        public void Unload() => ResourceViewListExt.OnUnload(this);
    }
}
