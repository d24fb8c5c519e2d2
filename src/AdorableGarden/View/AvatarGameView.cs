using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Root view of the avatar creator; its sub-view sends the player's picks as view events.
    /// </summary>
    public class AvatarGameView : BaseGameView
    {
        public Action<ViewEventAvatarFaceChangeData> ViewEventAvatarFaceChange;
        public Action<ViewEventAvatarSkinColorChangeData> ViewEventAvatarSkinColorChange;
        public Action<ViewEventAvatarHairChangeData> ViewEventAvatarHairChange;
        public Action<ViewEventAvatarHairColorChangeData> ViewEventAvatarHairColorChange;
        public Action<ViewEventAvatarFinalizeData> ViewEventAvatarFinalize;
    }
}
