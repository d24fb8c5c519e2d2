namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The greed guest's confirm dialog: a special guest confirm dialog from its own prefab.
    /// </summary>
    public class SpecialGuestGreedConfirmDialog : SpecialGuestConfirmDialog
    {
    }
}
