/*
 * Supplies the unlock dialog for the time-limited lantern guest, followed by a coroutine that
 * opens a how-to-play overlay and waits for it to close. The dialog alternates between the guest
 * on the Left and the chef on the Right. GuestDialogData.GetDataByGuestId finds this class from
 * "TimeLimitedLanternGuestUnitData".
 */
using System.Collections;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
  public class TimeLimitedLanternGuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      return DialogSequence.Create
      (
        DialogMessage.Create("TimeLimitedLanternGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.SpecialGuestDialog_LanternDragon.A_LanternDragonCries),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.SpecialGuestDialog_LanternDragon.B_ChefWhyCry),
        DialogMessage.Create("TimeLimitedLanternGuestUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.SpecialGuestDialog_LanternDragon.C_LanternDragonFestival, ScriptLocalization.SpecialGuestDialog_LanternDragon.D_LanternDragonMoreLanterns, ScriptLocalization.SpecialGuestDialog_LanternDragon.E_LanternDragonHidThem)
      );
    }

    public override IEnumerator GetCustomSequenceAfterUnlockDialog()
    {
      // The overlay prefab is described as an asset-bundle load identified by the two given
      // strings.
      var howToPlayPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "liveevent/gacha/lantern/prefabs", "HowToPlayLanternOverlay" });

      var howToPlayOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOrOpenOverlay<UIOverlay>(howToPlayPrefab);

      // The coroutine yields null on each pass while the overlay reports itself open; if
      // CreateOrOpenOverlay returned null, the loop is skipped and the coroutine ends at once.
      while (howToPlayOverlay?.isOpen ?? false)
      {
        yield return null;
      }
    }
  }
}
