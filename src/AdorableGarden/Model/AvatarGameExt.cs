/*
 * Maps the four avatar unit template ids to the avatar instances held by the game's avatar
 * manager, and fills the player's and partner's slots with random avatars. Initialize assigns the
 * two slots that the first two ids read, so lookups for those ids depend on it having run.
 */
using UnityEngine;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    public static class AvatarGameExt
    {
        /// <summary>
        /// Replaces both avatars on every call, so calling it again discards the previous pair.
        /// </summary>
        public static void Initialize(AvatarGame game)
        {
            game.avatarManager.you = Avatar.CreateRandom("AvatarYouUnitTemplate");
            game.avatarManager.partner = Avatar.CreateRandom("AvatarPartnerUnitTemplate");
        }

        public static Avatar GetAvatarByUnitTemplateId(BaseGame game, string unitTemplateId)
        {
            if (unitTemplateId == "AvatarYouUnitTemplate")
            {
                return game.avatarManager.you;
            }
            else if (unitTemplateId == "AvatarPartnerUnitTemplate")
            {
                return game.avatarManager.partner;
            }
            else if (unitTemplateId == "AvatarNeighborYouUnitTemplate")
            {
                // An invited neighbor takes precedence over a waiting one; with neither present
                // the id is still recognized, so null is returned without the warning below.
                if (game.avatarManager.invNeighbor != null)
                {
                    return game.avatarManager.invNeighbor.neighbor01;
                }
                else if (game.avatarManager.waitingNeighbor != null)
                {
                    return game.avatarManager.waitingNeighbor.neighbor01;
                }
                return null;
            }
            else if (unitTemplateId == "AvatarNeighborPartnerUnitTemplate")
            {
                // Same precedence as the branch above, but reads the second neighbor slot.
                if (game.avatarManager.invNeighbor != null)
                {
                    return game.avatarManager.invNeighbor.neighbor02;
                }
                else if (game.avatarManager.waitingNeighbor != null)
                {
                    return game.avatarManager.waitingNeighbor.neighbor02;
                }
                return null;
            }

            // Reached only for ids matching none of the four strings, including a null id.
            SkyDebug.LogWarning("[AvatarGameExt] GetAvatarByUnitTemplateId Not an avatar id: " + unitTemplateId);
            return null;
        }
    }
}
