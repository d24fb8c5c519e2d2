namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The food cooking on a cafe table.
    /// </summary>
    public class DecorViewCompCafeTableCooking : DecorViewComp
    {
        public UIAnchor anchorFood;
        public SpriteTintFill cookingFill;

        /// <summary>
        /// A blank prefab has no parts: the food's anchor and fill are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }
}
