/*
 * Supplies the Valentine guest's unlock conversation and a follow-up step that shows a how-to-play
 * overlay. The overlay step runs as a coroutine. It opens the overlay, fills in one of its texts
 * with a localized instruction, then yields until the overlay closes.
 */
using I2.Loc;
using Miraren.Loot;
using Miraren.TravellersCafe.View.Tutorial;
using static Miraren.TravellersCafe.View.UnitSpeechBubble;
using Miraren.UI.MetaUI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
  /// <summary>
  /// Overrides two hooks of GuestDialogData: the unlock conversation, and a sequence the name
  /// places after that conversation.
  /// </summary>
  public class TimeLimitedValentineGuestDialogData : GuestDialogData
  {
    /// <summary>
    /// Builds a new DialogSequence on every call instead of caching one, so callers each get their
    /// own instance.
    /// </summary>
    public override DialogSequence GetUnlockDialogSequence()
    {
      // The side is set per message, not per speaker. Up to the guest's K line, the accountant is
      // on side 0 and the chef and guest are on side 1. From the chef's three-line message onward,
      // the sides swap. The G_ValentineWoof key is used twice, so both of those turns show the
      // same text.
      return DialogSequence.Create(DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.A_AccountantWho
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.B_ChefWhatHappened
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.C_AccountantRedEnv
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.D_ChefLoveLetters
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[2]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.E_AccountantAngry,
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.F_AccountantIfIFind
      }), DialogMessage.Create("TimeLimitedValentineGuestUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.G_ValentineWoof
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.H_AccountantOwner
      }), DialogMessage.Create("TimeLimitedValentineGuestUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.I_ValentineWoof
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.J_AccountantLost
      }), DialogMessage.Create("TimeLimitedValentineGuestUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.K_ValentineDrops
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[3]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.L_ChefLitterBug,
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.M_ChefDeal,
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.N_ChefGrab
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[3]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.O_AccountantSmack,
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.P_AccountantRubs,
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.Q_AccountantDrop
      }), DialogMessage.Create("TimeLimitedValentineGuestUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.G_ValentineWoof
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.SpecialGuestDialog_Valentine.R_AccountantPickup
      }));
    }

    /// <summary>
    /// As an iterator, nothing runs until it is enumerated. Each yield null hands control back so
    /// that a coroutine runner can resume it on a later frame.
    /// </summary>
    public override IEnumerator GetCustomSequenceAfterUnlockDialog()
    {
      // Loads the overlay prefab through Addressables by group path and name. If one is already
      // open, it is reused rather than created again.
      UIOverlay howToPlayOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOrOpenOverlay<UIOverlay>(new SkyAssetPrefab(AssetLoadType.Addressable, "liveevent/staticstore/valentine/prefabs", "HowToPlayValentineOverlay"));
      // The overlay's ObjectData lookup is keyed by string, so "UseTokenText" has to match the
      // entry set up on the prefab.
      ObjectData component = howToPlayOverlay.GetComponent<ObjectData>();
      // The HowToPlay3 text takes one format argument: the display name of
      // SpecType.TravelpackValentine1. The explicit string cast turns the StringParamLoc into the
      // final localized text.
      component.GetData<TMP_Text>("UseTokenText").SetText((string) new StringParamLoc(ScriptLocalization.LiveEvent_Valentine.HowToPlay3, new object[1]
      {
        SpecTypeExt.ToNameString(SpecType.TravelpackValentine1)
      }), true);
      // A null overlay makes the condition false, so the wait ends at once. Otherwise the loop
      // checks isOpen once per frame.
      while (howToPlayOverlay?.isOpen ?? false)
      {
        yield return null;
      }
    }
  }
}
