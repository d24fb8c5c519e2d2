/*
 * Extension methods that run the garden's pet logic through a GardenLogicContext: they spawn
 * avatars and pets at lounge placements, spawn a pet when an avatar's equipped pet changes, and
 * rename pets. Placement is keyed by avatar index, so in FirstUpdate and OnEquippedPetChanged a
 * pet is put at the same LoungeFloorDef placement id as its avatar. A rename is either routed to
 * the pet event extension, when the pet is the current event's companion, or validated and written
 * to the Pet model, after which the model's name-changed event is raised.
 */
using GardenAvatar = Miraren.AdorableGarden.Model.Avatar;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class PetGardenAISubControllerExt
    {
        /// <summary>
        /// Spawns the two avatars (you and your partner) at their lounge spots and their pets beside
        /// them; an avatar whose pet id is null gets no pet. It then runs one four-FPS tick with a
        /// zero delta.
        /// </summary>
        public static void FirstUpdate(this PetGardenAISubController subController, LogicContext context)
        {
            // The context must really be a GardenLogicContext; otherwise the as cast yields null
            // and the next line throws.
            GardenLogicContext gContext = context as GardenLogicContext;
            GardenSubView gSubView = gContext.view.GetSubView<GardenSubView>();
            GardenView gView = gSubView.GardenView;
            // init pets
            for (int i = 0; i < 2; i++)
            {
                GardenAvatar avatar = gContext.Game.avatarManager.GetByIndex(i);
                gContext.Ai.CreateNewAvatar(avatar.templateId, LoungeFloorDef.GetAvatarPlacementId(i));
                string petId = avatar.GetPet();
                if (petId != null)
                {
                    // The pet reuses the placement id of avatar index i, so it spawns beside its
                    // owner.
                    gContext.Ai.CreateNewPet(petId, LoungeFloorDef.GetAvatarPlacementId(i));
                }
            }
            OnUpdateFourFPS(subController, context, 0);
        }

        public static void OnUpdateFourFPS(this PetGardenAISubController subController, LogicContext context, float deltaTime)
        {
        }

        public static void OnEquippedPetChanged(this GardenLogicContext gContext, int avatarIndex, string newPetTemplateId)
        {
            // Uses the same index-to-placement mapping as FirstUpdate, so the new pet appears at
            // that avatar's lounge spot.
            gContext.Ai.CreateNewPet(newPetTemplateId, LoungeFloorDef.GetAvatarPlacementId(avatarIndex));
        }

        public static void ChangePetNameOnly(this GardenLogicContext gContext, string petTemplateId, string newName)
        {
            Pet pet = gContext.Game.petManager.GetPet(petTemplateId);
            if (pet == null)
            {
                throw new UnityException(string.Format("[{0}].{1} {2}", nameof(PetGardenAISubControllerExt), nameof(ChangePetNameOnly), "No Pet Found: " + petTemplateId));
            }

            // Route to the event companion if this is it
            PetEventDef eventDef = PetEventDef.GetById(gContext.Game.petEventManager.eventId);
            // This check comes after the existence check but before the length rule, so the event
            // companion's rename skips the three-character check below.
            if (eventDef != null && eventDef.petTemplateId == petTemplateId)
            {
                PetEventGardenAISubControllerExt.ChangePetNameOnly(gContext, newName, true);
                return;
            }

            // The minimum is three characters, so "Bo" throws while "Bob" is accepted.
            if (string.IsNullOrEmpty(newName) || newName.Length < 3)
            {
                throw new UnityException(string.Format("[{0}].{1} {2}", nameof(PetGardenAISubControllerExt), nameof(ChangePetNameOnly), "Pet name not long enough"));
            }

            pet.name = newName;
            // With no subscribers, the null-conditional call skips the invoke and the pooled event
            // data is never fetched.
            gContext.Game.ModelEventPetNameChanged?.Invoke(EventsData.EventDataPool.instance.GetModelEventPetNameChangedData(petTemplateId, newName));
        }
    }
}
