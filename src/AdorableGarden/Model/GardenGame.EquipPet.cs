using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    public partial class GardenGame
    {
        /// <summary>
        /// Puts the pet on the avatar at avatarIndex (null takes its pet off) and tells the game.
        /// </summary>
        public void EquipPet(int avatarIndex, string petTemplateId)
        {
            Avatar avatar = avatarManager.GetByIndex(avatarIndex);
            if (avatar == null)
            {
                throw new UnityEngine.UnityException("[GardenGame].EquipPet No avatar at index " + avatarIndex);
            }
            string oldPetId = avatar.petId;
            avatar.petId = petTemplateId;
            ModelEventEquippedPetChanged?.Invoke(EventDataPool.instance.GetModelEventEquippedPetChangedData(avatarIndex, petTemplateId, oldPetId));
        }
    }
}
