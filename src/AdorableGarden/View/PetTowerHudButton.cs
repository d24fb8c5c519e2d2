/*
 * A HUD button whose click forwards to PetTowerHudButtonExt along with its game and game view
 * fields.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// PetTowerHudButtonExt holds its logic.
    /// </summary>
    public class PetTowerHudButton : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnButtonClick() => PetTowerHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
