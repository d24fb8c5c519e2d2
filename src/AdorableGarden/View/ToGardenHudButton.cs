namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button that leads from the yard or the house back to the garden; guides point the
    /// tutorial hand at its button.
    /// </summary>
    public partial class ToGardenHudButton : HeadsUpDisplayButton
    {
    }
}
