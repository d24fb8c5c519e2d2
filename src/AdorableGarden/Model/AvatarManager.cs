namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's two avatars (you and your partner, indexes 0 and 1), the neighbour couples
    /// and the invited battle-pass guest.
    /// </summary>
    public class AvatarManager
    {
        public Avatar you = new Avatar("AvatarYouUnitTemplate");
        public Avatar partner = new Avatar("AvatarPartnerUnitTemplate");
        public Neighbor[] neighborChoices;
        public Neighbor invNeighbor;
        public Neighbor waitingNeighbor;
        public IdleTimer invNeighborUntil = IdleTimer.CreateEmpty();
        public IdleTimer invNeighborWaitUntil = IdleTimer.CreateEmpty();
        public long neighborInvCD;
        public string bpGuestId;
        public IdleTimer invBPGuestUntil = IdleTimer.CreateEmpty();
        public long bpGuestInvCD;

        public Avatar GetByIndex(int avatarIndex)
        {
            return avatarIndex == 0 ? you : avatarIndex == 1 ? partner : null;
        }

        /// <summary>
        /// Whether an avatar has the pet, and which one (-1 when none).
        /// </summary>
        public bool IsPetEquipped(string petTemplateId, out int avatarIndex)
        {
            avatarIndex = you.GetPet() == petTemplateId ? 0 : partner.GetPet() == petTemplateId ? 1 : -1;
            return avatarIndex >= 0;
        }

        /// <summary>
        /// Whether an avatar wears the outfit, and which one (-1 when none).
        /// </summary>
        public bool IsOutfitEquipped(string outfitTemplateId, out int avatarIndex)
        {
            avatarIndex = you.IsOutfitEquipped(outfitTemplateId) ? 0 : partner.IsOutfitEquipped(outfitTemplateId) ? 1 : -1;
            return avatarIndex >= 0;
        }
    }

    /// <summary>
    /// An avatar: its unit template, the outfits it wears (head, body, hand), the gear it has on
    /// (by gear instance id, 0 for none) and its pet.
    /// </summary>
    public partial class Avatar
    {
        public string templateId;
        public string oHeadId;
        public string oBodyId;
        public string oHandId;
        public long gHeadId;
        public long gBodyGid;
        public long gTransportGid;
        public string petId;

        public Avatar(string templateId)
        {
            this.templateId = templateId;
        }

        public string GetPet()
        {
            return petId;
        }

        public bool IsOutfitEquipped(string outfitTemplateId)
        {
            return outfitTemplateId != null && (oHeadId == outfitTemplateId || oBodyId == outfitTemplateId || oHandId == outfitTemplateId);
        }
    }

    /// <summary>
    /// A neighbour couple.
    /// </summary>
    public partial class Neighbor
    {
        public NeighborAvatar neighbor01;
        public NeighborAvatar neighbor02;
    }
}
