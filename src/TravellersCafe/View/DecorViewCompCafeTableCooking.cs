namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The food cooking on a cafe table.
    /// </summary>
    public class DecorViewCompCafeTableCooking : DecorViewComp
    {
        public UIAnchor anchorFood;
        public SpriteTintFill cookingFill;
    }
}
