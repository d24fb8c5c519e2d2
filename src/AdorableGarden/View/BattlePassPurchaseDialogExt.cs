/*
 * Drives the premium battle pass purchase dialog. Initialize reads the pass definition and the
 * purchased premium level, then toggles the purchased and unpurchased panels, fills the elite
 * bonus reward slots and sets up both purchase buttons. OnUpdateFourFPS refreshes the countdown on
 * each tick and closes the dialog once the pass is missing or has ended. Both purchase clicks
 * raise the same view event and differ only in the elite flag. A store purchase event for this
 * pass closes the dialog, and OnUnload releases the buttons, the elite unit and every elite reward
 * slot.
 */
using System;
using UnityEngine;
using Miraren.AdorableGarden.View;
using Miraren.UI;

namespace Miraren.AdorableGarden.View {
  public class BattlePassPurchaseDialogExt {
    public static void OnUpdateFourFPS(Model.GardenGame game, GardenGameView gameView, BattlePassPurchaseDialog dialog) {
      UpdateTimer(game, gameView, dialog); 
    }

    public static void Initialize(Model.GardenGame game, GardenGameView gameView, BattlePassPurchaseDialog dialog, string battlePassId) {
      // Refresh visuals
      Template.BattlePassDef battlePassDef = Template.BattlePassDef.GetById(battlePassId);

      // A missing battlePassManager yields 0, so the dialog falls back to the unpurchased state.
      int purchasedLvl = game.battlePassManager?.GetPremiumLvl(true) ?? 0; // 0 if unpurchased, 1 if basic, 2 if elite
      bool isPremBPPurchased = purchasedLvl > 0;

      foreach(GameObject panel in dialog.notPurchasedPanels) {
        if(panel != null) {
          panel.SetActive(!isPremBPPurchased);
        }
      }
      foreach(GameObject panel in dialog.purchasedPanels) {
        if(panel != null) {
          panel.SetActive(isPremBPPurchased);
        }
      }

      // Update elite bonus
      int eliteBonusPointer = 0;
      // Each bonus chest takes the next reward slot in order. A unit chest also sets the featured
      // elite unit text and icon, so with several unit chests the last one processed is the one
      // shown.
      foreach (Loot.LootChest chest in battlePassDef.elitePassBonus) {
        if(chest.specType == (Loot.SpecType)Loot.SpecGroupType.Unit) {
          // Unit
          string str = Miraren.Util.UnitUtil.GetUnitBattlePassDesc(chest.dropType);
          dialog.eliteUnitText.SetText(str);
          dialog.eliteUnit.Initialize(game, gameView, chest.dropType);

          // If is 3D unit
          UIUnitInfoIcon unit3D = dialog.eliteUnit.Find<UIUnitInfoIcon>();
          // The flying pose is applied only when the icon has resolved to a rendered 3D source
          // with an animator; otherwise it is skipped without error.
          if (unit3D?.anchorIcon?.Target?.Source != null) {
            UnitSprite unitSprite = unit3D.anchorIcon.Target.Source.GetRenderedObj<UnitSprite>();
            if (unitSprite?.anim != null) {
              unitSprite.anim.SetBool("IsFlying", true);
              unitSprite.anim.SetFloat("MoveState", 1);
            }
          }
        }
        // Chests beyond the number of slots are skipped; with 5 chests and 4 slots, only the first
        // 4 appear.
        if (eliteBonusPointer < dialog.eliteRewards.Length) {
          dialog.eliteRewards[eliteBonusPointer].gameObject.SetActive(true);
          dialog.eliteRewards[eliteBonusPointer].Initialize(game, gameView, chest);
          eliteBonusPointer++;
        }
      }
      
      // Hides any leftover slots, so rewards from an earlier Initialize do not stay visible; with
      // 2 chests and 4 slots, slots 2 and 3 are hidden.
      for(int i = eliteBonusPointer; i < dialog.eliteRewards.Length; i++) {
        dialog.eliteRewards[i].gameObject.SetActive(false);
      }

      SkyStore.SkyStoreTemplate skyStore = SkyStore.SkyStoreTemplate.GetTemplate();
      dialog.purchaseButton.Initialize(game, gameView, skyStore.battlePassLow.ToLootChest());
      dialog.elitePurchaseButton.Initialize(game, gameView, skyStore.battlePassHigh.ToLootChest());

      if(!isPremBPPurchased) {
        dialog.purchasedPanel.SetActive(false);
        dialog.elitePurchasedPanel.SetActive(false);
      }
      else {
        // Level 1 shows the basic purchased badge and level 2 the elite badge; any other positive
        // level shows neither.
        dialog.purchasedPanel.SetActive(purchasedLvl == 1);
        dialog.elitePurchasedPanel.SetActive(purchasedLvl == 2);
      }
    }

    public static void OnUnload(Model.GardenGame game, GardenGameView gameView, BattlePassPurchaseDialog dialog) {
      dialog.purchaseButton.Unload();
      dialog.elitePurchaseButton.Unload();
      dialog.eliteUnit.Unload();
      foreach(UIChestInfo chestInfo in dialog.eliteRewards) {
        chestInfo.Unload();
      }
    }

    public static void OnPurchaseButtonClick(Model.GardenGame game, GardenGameView gameView, BattlePassPurchaseDialog dialog) {
      gameView.ViewEventBattlePassPurchase?.Invoke( EventsData.EventDataPool.instance.GetViewEventBattlePassPurchaseData(false));
    }

    public static void OnElitePurchaseButtonClick(Model.GardenGame game, GardenGameView gameView, BattlePassPurchaseDialog dialog) {
      gameView.ViewEventBattlePassPurchase?.Invoke( EventsData.EventDataPool.instance.GetViewEventBattlePassPurchaseData(true));
    }

    public static void OnModelEventSkyStorePurchased(Model.GardenGame game, GardenGameView gameView, BattlePassPurchaseDialog dialog, EventsData.ModelEventSkyStorePurchasedData eventData) {
      // Store purchases for other offers are ignored.
      if (eventData.offerId != dialog.BattlePassId) return;

      dialog.RequestClose();
    }

    static void UpdateTimer(Model.GardenGame game, GardenGameView gameView, BattlePassPurchaseDialog dialog) {
      Template.BattlePassDef battlePassDef = Template.BattlePassDef.GetById(dialog.BattlePassId);
      // Returns early both when the definition is missing and when endAt, in Unix seconds, is
      // already past, so the remaining time computed below is never negative.
      if (battlePassDef == null || battlePassDef.endAt < ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds()) {
        dialog.RequestClose();
        return;
      }

      dialog.timerPanel.SetActive(true);
      // 52w | 2d
      long timeSeconds = battlePassDef.endAt - ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();

      // For example, 90,000 remaining seconds becomes a TimeSpan of 1 day 1 hour before
      // formatting.
      dialog.timerText.SetText(TimeUtil.GetTimeSpanString(TimeSpan.FromSeconds(timeSeconds), TimeUtil.TimeSpanFormat.Max2Unit));
    }
  }
}
