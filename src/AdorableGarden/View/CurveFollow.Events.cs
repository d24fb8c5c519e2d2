namespace Miraren.AdorableGarden.View
{
    public partial class CurveFollow
    {
        /// <summary>
        /// Puts the object on its path at once, for a path whose points were just moved.
        /// </summary>
        public void UpdateTransform() => LateUpdate();
    }
}
