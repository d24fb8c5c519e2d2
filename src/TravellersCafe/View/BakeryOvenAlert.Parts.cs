namespace Miraren.TravellersCafe.View
{
    public partial class BakeryOvenAlert
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here (the ads and bake icons, the ad cost).
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }
}
