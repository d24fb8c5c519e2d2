using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// The yard prestige's scenes (PrestigeYardAISubControllerExt.PlayPrestige): the move to the
        /// yard scene closes the prestige screen that led to it, as a scene load would, renovates the yard
        /// (RenovateYard) and starts the yard prestige scene's root, which holds its own loading screen
        /// while the yard renovates and comes back to the garden; back in the garden the move's loading
        /// screen ends, and the yard's prestige ceremony plays once nothing loads.
        /// </summary>
        void OnYardPrestigeSceneChanged(SkyScene skyScene)
        {
            if (skyScene == SkyScene.Yard)
            {
                MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetOpenedOverlay<View.YardPrestigeView>()?.RequestClose();
                RenovateYard();
                new GameObject("YardPrestigeGameManager").AddComponent<YardPrestigeGameManager>();
            }
            else if (skyScene == SkyScene.Garden)
            {
                MetaManager.instance.skySceneManager.LoadingEnd("YARD-PRESTIGE-MOVE");
            }
        }

        /// <summary>
        /// The yard as its scene loads it at its next level: each decor slot back as the yard starts it
        /// (unbought, no tier or pick, its initial decor, shown by the slot's view and heard by the prestige
        /// HUD button), and the upgrade offers made anew for the unbought slots.
        /// </summary>
        void RenovateYard()
        {
            YardGame yardGame = yardContext.Game;
            yardGame.yardLvl++;
            foreach (DecorSlot decorSlot in yardGame.decorSlotsManager.decorSlots.Values)
            {
                decorSlot.curTier = decorSlot.choosenTier = -1;
                yardGame.SetDecor(decorSlot.decorSlotId, DecorSlotTemplate.GetById(decorSlot.decorSlotId).initialDecorId);
            }
            yardGame.decorUpgradeChoices = null;
            yardContext.Ai.GetAISubController<DecorSlotAISubController>().GetOrGenNextDecorUnlocks();
        }
    }
}
