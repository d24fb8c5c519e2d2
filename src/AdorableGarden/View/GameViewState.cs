namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// What a game view shows; asked for with ViewEventGameViewStateChangeRequested.
    /// </summary>
    public enum GameViewState
    {
        Normal,
        Garden,
        House,
        Field,
        Room,
        YardView,
        EditMode,
        HOUSE = House,
        house = House,
    }
}
