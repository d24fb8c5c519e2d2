/*
 * Keeps a bakery windmill's tips button and coin icons in line with its cached tips. On initialize
 * it reads the tips cache for the decor slot and applies it. HandleTipsUpdated is public, so it
 * can be applied again when the tips change. With no tips it removes the button, hides every icon
 * and makes the decor unclickable. Otherwise it reuses or creates the button in the decor's room
 * view, then lights a share of the icons based on the tips compared with the collect multiplier
 * perk.
 */
using UnityEngine;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.Numeric;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompBakeryWindmillTipsController : DecorViewCompController
    {
        public override void OnInitialize(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            base.OnInitialize(game, gameView, decorView, comp);
            HandleTipsUpdated(gameView, game, decorView, comp as DecorViewCompBakeryWindmillTips, game.GetTipsCache((decorView.TemplateObject as DecorSlot).templateId));
        }

        public void HandleTipsUpdated(CoreGameView gameView, CoreGame game, DecorView decorView, DecorViewCompBakeryWindmillTips comp, LootData.Chest tips)
        {
            // A null chest, or a count that rounds to zero or below, means there is nothing to
            // collect.
            if (tips == null || tips.dropCount.RoundToInt() <= 0)
            {
                if (comp.tipsButton != null)
                {
                    // The handler is unsubscribed before the UI is removed, so the button no
                    // longer references the component.
                    comp.tipsButton.onClick -= comp.OnViewEventDecorClicked;
                    ViewUtil.RemoveUI(comp.tipsButton.gameObject);
                    comp.tipsButton = null;
                }

                foreach (GameObject moneyIcon in comp.tipsIcons)
                {
                    moneyIcon.SetActive(false);
                }

                // The decor stays clickable only while there are tips to collect.
                decorView.SetIsCanClick(false);

                return;
            }

            Room room = game.GetRoomByDecorSlot((decorView.TemplateObject as DecorSlot).templateId);
            RoomView roomView = gameView.GetRoomViewByRoomId(room.templateId);

            // instantiate a new one only if it's current instance is null (not active)
            comp.tipsButton = ViewUtil.InstantiateUI<TipsButton>(gameView, comp.tipsButton, comp.tipsButtonPrefab, roomView, comp.locTipsButton);
            SkyNum tipsCollectMultiplier = game.CountPerkValue(SpecType.TipsCollectMultiplier);
            comp.tipsButton.Initialize(game, gameView, decorView, tips, tipsCollectMultiplier);
            // Removing the handler before adding it keeps exactly one subscription when the same
            // button instance is reused across updates.
            comp.tipsButton.onClick -= comp.OnViewEventDecorClicked;
            comp.tipsButton.onClick += comp.OnViewEventDecorClicked;

            // Example: with 4 icons, dropCount 5 and a multiplier of 10, ceil(0.5 × 4) = 2 icons
            // are lit. Any ratio of 1 or more lights all of them, because the loop stops at
            // Length.
            int activeIcons = Mathf.CeilToInt((float) (tips.dropCount / tipsCollectMultiplier) * comp.tipsIcons.Length);

            for (int i = 0; i < comp.tipsIcons.Length; i++)
            {
                if (i < activeIcons)
                {
                    comp.tipsIcons[i].SetActive(true);
                }
                else
                {
                    comp.tipsIcons[i].SetActive(false);
                }
            }

            decorView?.SetIsCanClick(true);
        }
    }
}
