using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The pets the player owns, one a template, in the order they were got.
    /// </summary>
    public class PetManager
    {
        public List<Pet> pets = new List<Pet>();

        public Pet GetPet(string templateId) => pets.Find(p => p.templateId == templateId);
        public int GetPetIndex(string templateId) => pets.FindIndex(p => p.templateId == templateId);
        public int GetPetCount() => pets.Count;
        public Pet[] GetAllPets() => pets.ToArray();

        /// <summary>
        /// A pet of a template already owned replaces the owned one.
        /// </summary>
        public void AddPet(Pet pet)
        {
            int index = GetPetIndex(pet.templateId);
            if (index >= 0) pets[index] = pet;
            else pets.Add(pet);
        }
    }
}
