/*
 * Runs the overlay that reveals one found star alpaca item and then flies it to its slot on the
 * special guest button. OnInitialize hides the close button and shows the item's chest, and the
 * animation later calls AnimTriggerIsCanClose to reveal the button. OnClose puts the item into
 * slot itemIndex through SetReward. It then either sends the item's sprite as flying loot, marking
 * the button as receiving until the flight ends, or, when there is no sprite, plays the slot's
 * display animation at once.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestStarAlpacaCollectItemOverlayController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaCollectItemOverlay overlay,
            SpecialGuestStarAlpacaButtonView buttonView, LootData.Chest item, int itemIndex)
        {
            // Hidden so the overlay cannot be closed before the reveal animation fires
            // AnimTriggerIsCanClose.
            overlay.closeButton.gameObject.SetActive(false);
            overlay.anchorChest.AddOrGetChild<UIChest>().Initialize(game, gameView, item);
        }

        public static void OnUnload(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaCollectItemOverlay overlay,
            SpecialGuestStarAlpacaButtonView buttonView, LootData.Chest item, int itemIndex)
        {
            overlay.anchorChest.Unload();
        }

        public static void AnimTriggerIsCanClose(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaCollectItemOverlay overlay)
        {
            overlay.closeButton.gameObject.SetActive(true);
        }

        public static void OnClose(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaCollectItemOverlay overlay,
            SpecialGuestStarAlpacaButtonView buttonView, LootData.Chest item, int itemIndex)
        {
            // A null item closes without filling any slot.
            if (item == null)
            {
                return;
            }

            // reward display
            {
                var itemReceiver = SpecialGuestStarAlpacaButtonViewController.SetReward(game, gameView, buttonView, item, itemIndex);
                // Null when the button has no slot for itemIndex, and then nothing is sent.
                if (itemReceiver != null)
                {
                    var specType = item.specType;
                    var sprite = specType.GetSpriteAsset();
                    if (sprite == null)
                    {
                        // sprite가 없으면 강제 완료
                        SpecialGuestStarAlpacaItemReceiverController.OnLootSendEnd(itemReceiver);
                    }
                    else
                    {
                        // Set before sending so that WaitForLootReceiveDone blocks until
                        // onEndedIncludeMove clears it; viewport point (0.5, 0.5) is the centre of
                        // the main camera's view, so the loot starts mid-screen.
                        buttonView.IsReceivingLoot = true;
                        buttonView.lootSender.Send(
                            sprite,
                            1, // 1개씩 보내고
                            null, // chanceMul
                            Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f)),
                            Vector2.zero,
                            () => itemReceiver.lootReceiver,
                            true,
                            onEndedIncludeMove: () => { buttonView.IsReceivingLoot = false; }
                        );
                    }
                }
            }
        }

    }
}
