namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A unit (guest, gardener, pet, avatar...) in a game scene.
    /// </summary>
    public class Unit
    {
        public long instanceId;
        public string templateId;
    }
}
