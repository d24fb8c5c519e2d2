/*
 * Sets up a decor slot's cost button. It reads the upgrade choice's cost, passes that cost's
 * resource type and amount to the cost widget, and then shows the button.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.Localize;
using Miraren.AdorableGarden.Loot;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

namespace Miraren.AdorableGarden.View
{
    public static class DecorSlotCostButtonExt
    {
        public static void Initialize(YardGame game, YardGameView gameView, DecorSlotCostButton costButton, DecorSlotView decorSlotView, LootChoice upgradeChoice)
        {
            var upgradeCost = upgradeChoice.GetCost();

            costButton.uiCost.Initialize(game, upgradeCost.specType, upgradeCost.dropCount);
            costButton.widget.Display();
        }

        public static void OnButtonClick(YardGame game, YardGameView gameView, DecorSlotCostButton costButton)
        {
            
        }
    }
}
