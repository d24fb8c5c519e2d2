using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The sprite of a story unit, which may ride the transport its template names.
    /// </summary>
    public class StoryUnitSprite : UnitSprite
    {
        public UIAnchor anchorTransport;
    }
}
