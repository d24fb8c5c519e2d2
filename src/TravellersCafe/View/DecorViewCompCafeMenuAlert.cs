namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The cafe menu's alert over its decor (a recipe can be unlocked or upgraded).
    /// </summary>
    public class DecorViewCompCafeMenuAlert : DecorViewComp
    {
        public UIAnchor anchorAlert;
        public bool isAlertDisplayed;
        public int updateFrameCount;

        /// <summary>
        /// A blank prefab has no parts: the alert's anchor is made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }
}
