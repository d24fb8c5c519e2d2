using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Template;
using Miraren.Account;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The avatar creator's model: the two avatars being edited (you, then your partner). Every
    /// change of look is reported by a model event so the creator view can redraw.
    /// </summary>
    public class AvatarGame : BaseGame
    {
        /// <summary>
        /// The creator's steps, which are also the avatar indexes.
        /// </summary>
        public enum Mode
        {
            YOU = 0,
            PARTNER = 1,
        }

        public Action<ModelEventAvatarFaceChangedData> ModelEventAvatarFaceChanged;
        public Action<ModelEventAvatarHairChangedData> ModelEventAvatarHairChanged;
        public Action<ModelEventAvatarHairColorChangedData> ModelEventAvatarHairColorChanged;
        public Action<ModelEventAvatarSkinColorChangedData> ModelEventAvatarSkinColorChanged;

        public void Initialize() => AvatarGameExt.Initialize(this);

        public Avatar GetAvatarByIndex(int avatarIndex)
        {
            return avatarManager.GetByIndex(avatarIndex);
        }

        public void UpdateAvatarFace(int avatarIndex, string defId)
        {
            var avatar = GetAvatarByIndex(avatarIndex);
            var oldDefId = avatar.faceDefId;
            avatar.faceDefId = defId;
            ModelEventAvatarFaceChanged?.Invoke(EventDataPool.instance.GetModelEventAvatarFaceChangedData(avatarIndex, oldDefId, defId));
        }

        public void UpdateAvatarHair(int avatarIndex, string defId)
        {
            var avatar = GetAvatarByIndex(avatarIndex);
            var oldDefId = avatar.hairDefId;
            avatar.hairDefId = defId;
            ModelEventAvatarHairChanged?.Invoke(EventDataPool.instance.GetModelEventAvatarHairChangedData(avatarIndex, oldDefId, defId));
        }

        public void UpdateAvatarHairColor(int avatarIndex, string defId)
        {
            var avatar = GetAvatarByIndex(avatarIndex);
            var oldDefId = avatar.hairColorDefId;
            avatar.hairColorDefId = defId;
            ModelEventAvatarHairColorChanged?.Invoke(EventDataPool.instance.GetModelEventAvatarHairColorChangedData(avatarIndex, oldDefId, defId));
        }

        public void UpdateAvatarSkinColor(int avatarIndex, string defId)
        {
            var avatar = GetAvatarByIndex(avatarIndex);
            var oldDefId = avatar.skinColorDefId;
            avatar.skinColorDefId = defId;
            ModelEventAvatarSkinColorChanged?.Invoke(EventDataPool.instance.GetModelEventAvatarSkinColorChangedData(avatarIndex, oldDefId, defId));
        }

        /// <summary>
        /// Picks a random face, skin colour, hair and hair colour from the avatar settings for the
        /// avatar at avatarIndex; each change is reported.
        /// </summary>
        public void RandomizeAvatarLook(int avatarIndex)
        {
            var settings = AvatarSettingsTemplate.GetTemplate();
            UpdateAvatarFace(avatarIndex, settings.faceDefs[rng.Range(0, settings.faceDefs.Length)].defId);
            UpdateAvatarSkinColor(avatarIndex, settings.skinColorDefs[rng.Range(0, settings.skinColorDefs.Length)].defId);
            UpdateAvatarHair(avatarIndex, settings.hairDefs[rng.Range(0, settings.hairDefs.Length)].defId);
            UpdateAvatarHairColor(avatarIndex, settings.hairColorDefs[rng.Range(0, settings.hairColorDefs.Length)].defId);
        }

        /// <summary>
        /// Stores the created avatars in the player's meta save, where the other scenes read them.
        /// </summary>
        public void CopyAvatarsToMetaSaveGame()
        {
            var metaSave = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer().playerData.metaSave;
            metaSave.avatarManager.you = avatarManager.you;
            metaSave.avatarManager.partner = avatarManager.partner;
        }
    }
}
