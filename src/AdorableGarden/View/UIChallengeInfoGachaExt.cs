/*
 * Fills the challenge gacha panel with the item count and tags from the decor lootbox template,
 * the lootbox preview, the remaining purchases against a limit of one, and a countdown to the
 * challenge submit end. The open button fires a roll view event only while a lootbox exists and
 * the limit is not reached. The info button opens an overlay info view. A gacha items update
 * rebuilds everything through OnInitialize, while the four-per-second update only refreshes the
 * countdown.
 */
using System;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Localize;
using Miraren.Util;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{

  public static class UIChallengeInfoGachaExt
  {

    public static void OnInitialize(
      HouseGame game, HouseGameView gameView, 
      UIChallengeInfoGacha info)
    {
      var lootBox = ChallengeHouseAISubControllerExt.GetGachaLootbox();
      
      // Info
      if (lootBox != null)
      {
        // Item count and tags are set only when the template is a decor lootbox; other template
        // types still get the lootbox preview.
        var lootboxTemplate = LootboxTemplate.GetLootboxTemplateById(lootBox.dropType);
        if (lootboxTemplate is DecorLootboxTemplate decorTemplate)
        {
          info.itemCountText?.SetText(
            new StringParamLoc(ScriptLocalization.LootBox.ItemCount, decorTemplate.numLootRolls));
        
          // Tag info
          info.tagInfo?.SetTags(decorTemplate.tag);
        }
        
        // Lootbox info
        info.lootboxInfo?.Initialize(game, gameView, lootBox);
      }
      
      // Count
      var purchasedCount = 
        ChallengeHouseAISubControllerExt.GetChallengeGachaPurchaseCount(game);
      var limitCount = 1;
      // Clamped at zero, so a purchase count of 0 gives 1 available and any count of 1 or more
      // gives 0.
      var availableCount = UnityEngine.Mathf.Max(0, limitCount - purchasedCount);
      
      // Available count
      info.availableText?.SetText(
        new StringParamLoc(
          ScriptLocalization.Store.AvailableCount, 
          availableCount, limitCount));
      
      // Prevent press button
      if (availableCount == 0)
      {
        info.openButton?.gameObject.SetActive(false);
      }
      else
      {
        info.openButton?.gameObject.SetActive(true);
      }

      // Timer panel visibility
      if (info.timerPanel != null)
      {
        // The timer ends up visible only once the purchase limit is reached; with 0 purchases it
        // is switched off again just below, and UpdateTimer then skips it.
        info.timerPanel.SetActive(true);
      }
      
      // Check limit
      if ((purchasedCount < limitCount) && info.timerPanel != null)
      {
        info.timerPanel.SetActive(false);
      }
      
      // Timer
      UpdateTimer(game, gameView, info);
    }
    
    
    public static void OnUpdateFourFPS(
      HouseGame game, HouseGameView gameView, 
      UIChallengeInfoGacha info)
    {
      UpdateTimer(game, gameView, info);
    }
    
    
    public static void OnInfoButtonClick(
      HouseGame game, HouseGameView gameView, 
      UIChallengeInfoGacha info)
    {
      // Can't open info view if no gacha possible
      var lootBox = ChallengeHouseAISubControllerExt.GetGachaLootbox();
      if (lootBox == null) return;
      
      // Create and open
      var asset = new SkyAssetPrefab(AssetLoadType.Addressable, 
        "event/challenge/gacha/prefabs", "UIChallengeGachaInfoView");
      // The view is created from an addressable prefab inside the overlay sub view and
      // initialized, and only then opened.
      var subView = MetaManager.instance.view.GetSubView<OverlaySubView>();
      var createdView = subView.Create<UIChallengeGachaInfoView>(asset);
      createdView.Initialize(game, gameView);
      subView.Open(createdView);
    }

    
    public static void OnOpenButtonClick(
      HouseGame game, HouseGameView gameView, 
      UIChallengeInfoGacha info)
    {
      // Safety check
      var lootBox = ChallengeHouseAISubControllerExt.GetGachaLootbox();
      if (lootBox == null) return;
      
      // Check purchase count
      var purchasedCount = 
        ChallengeHouseAISubControllerExt.GetChallengeGachaPurchaseCount(game);
      var limitCount = 1;
      // The limit is checked again here because the button state is only updated on initialize or
      // on gacha item updates.
      if (purchasedCount >= limitCount)
      {
        SkyDebug.LogError("[UIChallengeInfoGachaExt].OnOpenButtonClick Purchase limit reached");
        return;
      }
      
      // Fire controller view event
      gameView.ViewEventChallengeGachaRoll?.Invoke(
        EventDataPool.instance.GetViewEventChallengeGachaRollData());
    }
    
    
    public static void OnModelEventChallengeGachaItemsUpdated(
      HouseGame game, HouseGameView gameView, 
      UIChallengeInfoGacha info,
      ModelEventChallengeGachaItemsUpdatedData eventData)
    {
      if (game == null) return;
      OnInitialize(game, gameView, info);
    }


    /// <summary>
    /// Update timer display
    /// </summary>
    /// <param name="game"></param>
    /// <param name="gameView"></param>
    /// <param name="info"></param>
    private static void UpdateTimer(
      HouseGame game, HouseGameView gameView, 
      UIChallengeInfoGacha info)
    {
      if (info.timerPanel == null) return;
      // An inactive panel is never updated, so once it is hidden on expiry it stays hidden until
      // OnInitialize turns it on again.
      if (info.timerPanel.activeSelf == false) return;
      
      // Expired?
      var timeDiff = DateTimeOffset.FromUnixTimeSeconds(info.ChallengeDef.submitEnd) -
                     ServerTimeSubManager.serverTimeUtc;
      // timeDiff is submitEnd minus server time; for example 90061 seconds left is 1 day, 1 hour,
      // 1 minute and 1 second, which is passed to the DDHHMMSS format.
      if (timeDiff < TimeSpan.Zero)
      {
        if (info.timerPanel != null)
        {
          info.timerPanel.SetActive(false);
        }
        return;
      }
      
      // Set visibility
      if (info.timerPanel != null)
      {
        info.timerPanel.SetActive(true);
      }
        
      info.timerText?.SetText(
        TimeUtil.GetTimeSpanString(timeDiff, TimeUtil.TimeSpanFormat.DDHHMMSS)
      );
    }
    
  }

}
