namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The egg shown in the sanctuary hatchery.
    /// </summary>
    public class DecorViewCompSanctuaryHatcheryChildEgg : DecorViewCompChildObject
    {
        public string FairyEggId { get; set; }
    }
}
