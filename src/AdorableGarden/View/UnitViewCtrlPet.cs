/*
 * Routes the owned-pet update event for a pet unit view to the static UnitViewCtrlPetHandler,
 * passing itself so the handler can act on this view.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UnitViewCtrlPetHandler holds its logic.
    /// </summary>
    public class UnitViewCtrlPet : UnitViewCtrl
    {
        public void OnModelEventOwnedPetUpdated(BaseGame game, BaseGameView gameView, ModelEventOwnedPetUpdatedData eventData) => UnitViewCtrlPetHandler.OnModelEventOwnedPetUpdated(game, gameView, this, eventData);
    }
}
