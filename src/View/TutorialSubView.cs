namespace Miraren.View
{
    /// <summary>
    /// The garden's tutorial sub-view under the framework's name, as the live-event guides look it
    /// up; the garden's TutorialSubView holds all of it, and a lookup of either name finds this one.
    /// </summary>
    public class TutorialSubView : Miraren.AdorableGarden.View.TutorialSubView
    {
    }
}
