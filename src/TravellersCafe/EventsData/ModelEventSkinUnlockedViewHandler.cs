/*
 * Plays the unlock of a skin. After any front overlay closes, non-normal skins not granted as loot
 * get a full unlock ceremony overlay, and the handler waits until it closes. Then the skin's
 * level-1 bonus is flown up from the staff's position when fly-up is supported and the staff unit
 * exists, and resource views are synced to that bonus.
 */
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventSkinUnlockedViewHandler : ModelEventViewHandler
    {
        public ModelEventSkinUnlockedViewHandler() { }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            ModelEventSkinUnlockedData myEventData = eventData as ModelEventSkinUnlockedData;

            //find the corresponding SkinData
            SkinData skinData = SkinData.GetSkinDataById(myEventData.skinId);
            // Only skins above normal rarity get the ceremony.
            bool isShowUnlockCeremony = skinData.rarity != SkinData.Rarity.Normal;
            // A GrantLoot context always skips the ceremony, whatever the rarity.
            if (myEventData.fromContext == "GrantLoot")
            {
                //skins granted as loot should not see unlock ceremony
                isShowUnlockCeremony = false;
            }

            //wait for UnitInfoView overlay to close if any
            while (UIOverlayController.instance.GetFrontOverlay() != null) { yield return null; }

            // unlock ceremony for rare skin            
            if (isShowUnlockCeremony)
            {
                // The ceremony prefab comes from the A/B test data rather than a fixed asset path.
                SkyAssetPrefab unlockCeremonyPref = ABTestManager.instance.GetData().skinUnlockCeremonyPrefab;
                SkinUnlockCeremony unlockCeremonyView = UIOverlayController.instance.CreateOverlay<SkinUnlockCeremony>(unlockCeremonyPref);
                unlockCeremonyView.Initialize(coreGame, coreGameView, myEventData.skinId);
                unlockCeremonyView.Open();
                // The bonus fly-up waits until the ceremony overlay is closed.
                while (unlockCeremonyView.isOpen) { yield return null; }
            }

            // Animating unit unlocked bonus gain
            LootData.Chest bonus = skinData.GetBonus(1);
            if (bonus != null)
            {
                LootGainSubView lootGain = coreGameView.GetSubView<LootGainSubView>();
                // Bonuses that cannot fly up skip the animation but still get the resource sync
                // below.
                if (lootGain.IsSupportFlyUpLootGain(bonus))
                {
                    // animating flyupLootGain	    
                    Unit staffUnit = coreGame.GetUnitByTemplateId(skinData.staffTemplateId);
                    if (staffUnit != null)
                    {
                        Room staffUnitRoom = coreGame.GetRoomByUnit(staffUnit);
                        // The fly-up starts at the staff unit's room position converted to world
                        // space.
                        Vector2 localStaffUnitStartPos = coreGameView.GetSubView<RoomsSubView>().GetRoomViewByTemplateId(staffUnitRoom.templateId)
                                                             .RoomToWorldPosition(staffUnit.GetPos(coreGame));

                        bool isFlyUpDone = false;
                        lootGain.PlayFlyUpLootGain(coreGameView, bonus, null, new LootGainSubView.FlyupOptions() { startWorldPos = localStaffUnitStartPos }, () => { isFlyUpDone = true; });
                        // The completion callback sets the flag that this loop polls each frame.
                        while (isFlyUpDone == false)
                        {
                            yield return null;
                        }
                    }
                }

                // The sync runs whether or not a fly-up was shown, so resource views always
                // reflect the bonus.
                ViewUtil.SyncAllResourceViewsByChest(coreGame, coreGameView, bonus);
            }
        }
    }
}
