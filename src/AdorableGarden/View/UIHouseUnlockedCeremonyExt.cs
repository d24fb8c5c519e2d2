/*
 * Fills the house-unlocked ceremony. The two unit info panels get fixed template ids, the pooled
 * labels are released, and one "house: room" label is taken for each unlocked house type.
 * WaitForAnimDone finishes once the ceremony animator reaches a state tagged IsDisplayed.
 */
using System.Collections;
using Miraren.Util;
using Miraren.AdorableGarden.Model;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseUnlockedCeremonyExt
    {
        public static void Initialize(HouseGame game, HouseGameView gameView, UIHouseUnlockedCeremony ceremony, System.Collections.Generic.IEnumerable<HouseType> unlockedTypes)
        {
            ceremony.unitInfo0.Initialize(game, gameView, "AvatarYouUnitTemplate");
            ceremony.unitInfo1.Initialize(game, gameView, "AvatarPartnerUnitTemplate");
            // Releasing first stops labels from an earlier call from piling up.
            ceremony.unlockedNamePool.ReleaseAll();
            foreach (var houseType in unlockedTypes)
            {
                string houseName = HouseViewUtil.GetHouseName(houseType);
                string roomName = HouseViewUtil.GetRoomName(houseType);
                var unlockedName = ceremony.unlockedNamePool.Get<TMP_Text>();
                unlockedName.SetText(new StringParamLoc("{0}: {1}", houseName, roomName));
            }
        }

        public static IEnumerator WaitForAnimDone(UIHouseUnlockedCeremony ceremony)
        {
            yield return ViewAnimUtil.WaitForAnimStateTag(ceremony.anim, "IsDisplayed");
        }
    }
}
