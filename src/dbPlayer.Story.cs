using System;
using Miraren.AdorableGarden.Model;

namespace Miraren
{
    public partial class dbPlayer
    {
        /// <summary>
        /// When the account was last saved; the account chooser lists the newest first.
        /// </summary>
        public DateTimeOffset updatedAt;
    }

    public partial class MetaSaveGame
    {
        /// <summary>
        /// The avatars made in the avatar creator, read by the other scenes.
        /// </summary>
        public AvatarManager avatarManager = new AvatarManager();
        /// <summary>
        /// The meta resources (gems...) the account holds.
        /// </summary>
        public ResourceManager resourceManager = new ResourceManager();
    }

    public partial class GardenSaveGame
    {
        /// <summary>
        /// The garden resources (gold...) the account holds.
        /// </summary>
        public ResourceManager resourceManager = new ResourceManager();
    }
}
