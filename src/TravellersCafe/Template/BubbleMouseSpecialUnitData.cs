namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The bubble mouse special guest's template; its buff and dialog name it by this class (its key is the template id).
    /// </summary>
    public class BubbleMouseSpecialUnitData : SpecialUnitData
    {
        public const string k_key = nameof(BubbleMouseSpecialUnitData);

        public BubbleMouseSpecialUnitData(float movespeed, string buffId) : base(k_key, movespeed, buffId)
        {
        }
    }
}
