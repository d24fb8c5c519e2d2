/*
 * Fills a pet level row widget with its level label, evolution name and reward chest, then syncs
 * the claimed-reward marker. Both methods resolve the controller for the active pet event's type
 * and ask it for the chest at the widget's level. Initialize stores the level on the widget first
 * because RefreshRewardCompleteState reads it back from widget.Level; the refresh can also be
 * called on its own to re-sync the marker.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIPetLevelWidgetExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, UIPetLevelWidget widget, int evoLvl, int lvl)
        {
            widget.Level = lvl;

            PetEventController petEventController = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);

            // The label shows lvl + 1, so a stored level of 0 is displayed as 1.
            widget.levelText?.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.Common.LevelNumShort, lvl + 1));

            if (widget.evolutionText != null)
            {
                string evolveText = "???";

                // The evolution name stays hidden as ??? until the pet has evolved at least evoLvl
                // times.
                if (game.petEventManager.petEvolveTimes >= evoLvl)
                {
                    evolveText = PetEventGardenAISubControllerExt.GetPetEvolutionName(evoLvl);
                }

                widget.evolutionText.SetText(evolveText);
            }

            LootChest chest = petEventController.GetRewardByLvl(game, lvl);

            if (chest != null)
            {
                widget.rewardInfo?.gameObject.SetActive(true);

                widget.rewardInfo?.Initialize(game, gameView, chest);
            }
            else
            {
                // Without a chest for this level the reward slot is hidden and unloaded.
                widget.rewardInfo?.gameObject.SetActive(false);
                widget.rewardInfo?.Unload();
            }

            RefreshRewardCompleteState(game, gameView, widget);
        }

        public static void RefreshRewardCompleteState(GardenGame game, GardenGameView gameView, UIPetLevelWidget widget)
        {
            PetEventController petEventController = PetEventController.GetPetEventController(PetEventDef.GetById(game.petEventManager.eventId).type);

            int claimedLvl = game.petEventManager.petRewardsClaimed;

            LootChest chest = petEventController.GetRewardByLvl(game, widget.Level);

            if (widget.rewardComplete != null)
            {
                if (chest != null)
                {
                    bool originCompleteFlag = widget.rewardComplete.activeSelf;
                    // A reward counts as claimed once petRewardsClaimed reaches the widget's
                    // level; with 3 claimed, levels 0 to 3 show the marker.
                    bool completeFlag = claimedLvl >= widget.Level;

                    widget.rewardComplete.SetActive(completeFlag);

                    // The marker animation plays only when the marker goes from hidden to shown,
                    // not on every refresh.
                    if (completeFlag && originCompleteFlag != completeFlag)
                    {
                        widget.rewardComplete.GetComponent<AnimSimple>()?.Play();
                    }
                }
                else
                {
                    widget.rewardComplete.SetActive(false);
                }
            }
        }
    }
}
