using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    public partial class Avatar
    {
        public string faceDefId;
        public string skinColorDefId;
        public string hairDefId;
        public string hairColorDefId;

        /// <summary>
        /// A new avatar of the unit template with a random face, skin colour, hair and hair
        /// colour from the avatar settings.
        /// </summary>
        public static Avatar CreateRandom(string templateId)
        {
            var avatar = new Avatar(templateId);
            var settings = AvatarSettingsTemplate.GetTemplate();
            avatar.faceDefId = PickRandom(settings.faceDefs);
            avatar.skinColorDefId = PickRandom(settings.skinColorDefs);
            avatar.hairDefId = PickRandom(settings.hairDefs);
            avatar.hairColorDefId = PickRandom(settings.hairColorDefs);
            return avatar;
        }

        static string PickRandom(AvatarDef[] defs)
        {
            return defs.Length > 0 ? defs[UnityEngine.Random.Range(0, defs.Length)].defId : null;
        }

        /// <summary>
        /// The instance id of the gear worn in the slot, or 0 for none.
        /// </summary>
        public long GetGearIdBySlot(GearSlot slot)
        {
            switch (slot)
            {
                case GearSlot.Head:
                    return gHeadId;
                case GearSlot.Body:
                    return gBodyGid;
                case GearSlot.TRANSPORT:
                    return gTransportGid;
                default:
                    return 0L;
            }
        }

        public bool IsGearEquipped(long gid)
        {
            return gid > 0 && (gHeadId == gid || gBodyGid == gid || gTransportGid == gid);
        }

        /// <summary>
        /// Puts the gear gid in the slot (0 or below empties it).
        /// </summary>
        public void SetGearIdBySlot(GearSlot slot, long gid)
        {
            gid = gid > 0 ? gid : 0L;
            switch (slot)
            {
                case GearSlot.HEAD:
                    gHeadId = gid;
                    break;
                case GearSlot.BODY:
                    gBodyGid = gid;
                    break;
                case GearSlot.TRANSPORT:
                    gTransportGid = gid;
                    break;
            }
        }

        /// <summary>
        /// Wears the outfit in the slot (null empties it).
        /// </summary>
        public void SetOutfitBySlot(GearSlot slot, string outfitId)
        {
            switch (slot)
            {
                case GearSlot.HEAD:
                    oHeadId = outfitId;
                    break;
                case GearSlot.BODY:
                    oBodyId = outfitId;
                    break;
                case GearSlot.HAND:
                    oHandId = outfitId;
                    break;
            }
        }

        /// <summary>
        /// Whether this is one of the player's own two avatars (not a neighbour or guest).
        /// </summary>
        public bool IsPlayerAvatar()
        {
            return templateId == "AvatarYouUnitTemplate" || templateId == "AvatarPartnerUnitTemplate";
        }

        /// <summary>
        /// The template id of the outfit worn in the slot, or null.
        /// </summary>
        public string GetOutfitBySlot(GearSlot slot)
        {
            switch (slot)
            {
                case GearSlot.HEAD:
                    return oHeadId;
                case GearSlot.BODY:
                    return oBodyId;
                case GearSlot.HAND:
                    return oHandId;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The outfit worn in the slot, from the player's outfits; null for none.
        /// </summary>
        public virtual Outfit GetOutfitInstanceBySlot(BaseGame game, GearSlot slot)
        {
            return game?.outfitManager.Get(GetOutfitBySlot(slot));
        }

        /// <summary>
        /// The gear worn in the slot, from the player's inventory; null for none.
        /// </summary>
        public virtual Gear GetGearBySlot(BaseGame game, GearSlot slot)
        {
            long gid = GetGearIdBySlot(slot);
            return gid > 0 ? (game as GardenGame)?.gearManager.GetGear(gid) : null;
        }
    }
}
