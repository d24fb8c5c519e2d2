/*
 * Shows a reward chest in a star alpaca reward slot, and fires the slot's DisplayItem animation
 * trigger once the loot flight to it has ended or been skipped.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestStarAlpacaItemReceiverController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaItemReceiver receiver, LootData.Chest chest)
        {
            receiver.anchorItem.AddOrGetChild<UIChest>().Initialize(game, gameView, chest);
        }

        public static void OnLootSendEnd(SpecialGuestStarAlpacaItemReceiver receiver)
        {
            receiver.anim.SetTrigger("DisplayItem");
        }
    }
}
