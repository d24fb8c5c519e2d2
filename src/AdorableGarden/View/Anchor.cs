namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A point in the room where an object made from a prefab is placed (a planter, a prop
    /// sprite, an alert); it places and removes its child as UIAnchor does.
    /// </summary>
    public partial class Anchor : Miraren.UI.MetaUI.UIAnchor
    {
    }
}
