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
