/*
 * Maps each SkyAdjustEvent value to a token string through one static lookup table and a single
 * accessor. The table is built once, when the class is first used, and is only read after that, so
 * GetToken is the only way in. An event with no row in the table still gets a string back, not an
 * error.
 */
using System.Collections.Generic;

namespace Miraren.Analytics
{
 public static class SkyAdjustEventTokens
 {
  /// <summary>
  /// GetToken returns this fixed value for any event that has no entry in EventTokens, so callers
  /// never receive null or an exception for an unlisted event.
  /// </summary>
  public const string TOKEN_TBD = "000000";

  /// <summary>
  /// Holds one row per event. A collection initializer calls Add for each row, so a duplicate key
  /// here would throw when the class is first initialized.
  /// </summary>
  private static readonly Dictionary<SkyAdjustEvent, string> EventTokens = new Dictionary<SkyAdjustEvent, string>
  {
   { SkyAdjustEvent.CustomEvent,           "<ADJUST_TOKEN_CUSTOM_EVENT>" },
   { SkyAdjustEvent.OnLoaded,              "<ADJUST_TOKEN_ON_LOADED>" },

   { SkyAdjustEvent.AdView_All,            "<ADJUST_TOKEN_AD_VIEW_ALL>" },
   { SkyAdjustEvent.AdECPMThreshold,       "<ADJUST_TOKEN_AD_ECPM_THRESHOLD>" },

   { SkyAdjustEvent.RevThresholdRv001,     "<ADJUST_TOKEN_REV_THRESHOLD_RV001>" },
   { SkyAdjustEvent.RevThresholdRv003,     "<ADJUST_TOKEN_REV_THRESHOLD_RV003>" },
   { SkyAdjustEvent.RevThresholdRv006,     "<ADJUST_TOKEN_REV_THRESHOLD_RV006>" },

   { SkyAdjustEvent.AdRevLifetime001,      "<ADJUST_TOKEN_AD_REV_LIFETIME001>" },
   { SkyAdjustEvent.AdRevLifetime002,      "<ADJUST_TOKEN_AD_REV_LIFETIME002>" },
   { SkyAdjustEvent.AdRevLifetime003,      "<ADJUST_TOKEN_AD_REV_LIFETIME003>" },

   { SkyAdjustEvent.After24HrsAdRev001,    "<ADJUST_TOKEN_AFTER24HRS_AD_REV001>" },
   { SkyAdjustEvent.After24HrsAdRev002,    "<ADJUST_TOKEN_AFTER24HRS_AD_REV002>" },
   { SkyAdjustEvent.After24HrsAdRev003,    "<ADJUST_TOKEN_AFTER24HRS_AD_REV003>" },

   { SkyAdjustEvent.TutorialComplete,      "<ADJUST_TOKEN_TUTORIAL_COMPLETE>" },
   { SkyAdjustEvent.TutorialStepComplete,  "<ADJUST_TOKEN_TUTORIAL_STEP_COMPLETE>" },

   { SkyAdjustEvent.QuestCompleted,        "<ADJUST_TOKEN_QUEST_COMPLETED>" },
   { SkyAdjustEvent.HouseCompleted,        "<ADJUST_TOKEN_HOUSE_COMPLETED>" },
   { SkyAdjustEvent.HouseDecorUnlocked,    "<ADJUST_TOKEN_HOUSE_DECOR_UNLOCKED>" },

   { SkyAdjustEvent.ResourceGained,        "<ADJUST_TOKEN_RESOURCE_GAINED>" },
   { SkyAdjustEvent.ResourceSpent,         "<ADJUST_TOKEN_RESOURCE_SPENT>" },

   { SkyAdjustEvent.PrestigeBig,           "<ADJUST_TOKEN_PRESTIGE_BIG>" },
   { SkyAdjustEvent.PrestigeSmall,         "<ADJUST_TOKEN_PRESTIGE_SMALL>" },
   { SkyAdjustEvent.PrestigeAny,           "<ADJUST_TOKEN_PRESTIGE_ANY>" },

   { SkyAdjustEvent.YardPurchasedDecor,    "<ADJUST_TOKEN_YARD_PURCHASED_DECOR>" },

   { SkyAdjustEvent.FirstPurchase,         "<ADJUST_TOKEN_FIRST_PURCHASE>" },
   { SkyAdjustEvent.NetRevPurchase,        "<ADJUST_TOKEN_NET_REV_PURCHASE>" },
   { SkyAdjustEvent.SdkPurchaseNoRev,      "<ADJUST_TOKEN_SDK_PURCHASE_NO_REV>" },
   { SkyAdjustEvent.SdkAeoPurchaseEst,     "<ADJUST_TOKEN_SDK_AEO_PURCHASE_EST>" },
   { SkyAdjustEvent.SdkAeoPurchaseEst2x,   "<ADJUST_TOKEN_SDK_AEO_PURCHASE_EST_2X>" },
  };

  public static string GetToken(SkyAdjustEvent evt)
  {
   // TryGetValue keeps a missing key from throwing: any SkyAdjustEvent value without a row here
   // yields TOKEN_TBD instead of a KeyNotFoundException.
   if (!EventTokens.TryGetValue(evt, out var token))
   {
    return TOKEN_TBD;
   }
   return token;
  }
 }
}
