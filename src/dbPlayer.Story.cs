using Miraren.AdorableGarden.Model;

namespace Miraren
{
    public partial class MetaSaveGame
    {
        /// <summary>
        /// The avatars made in the avatar creator, read by the other scenes.
        /// </summary>
        public AvatarManager avatarManager = new AvatarManager();
    }
}
