using Miraren;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using CoreGameSettings = Miraren.CoreGameSettings;

namespace LogicProject.Tests
{
    public class CafeSpecialGuestCompsTests
    {
        static CoreGameScene StartCafeForSpecialGuests()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            CoreGameScene scene = new GameObject("CoreGameScene").AddComponent<CoreGameScene>();
            scene.game.SetTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId);
            scene.game.SetTutorialComplete("LoginReward");
            DecorData.GetDecorById("CafeTable1Decor").perks.Add(new LootData.Chest(SpecType.SpecialGuestChance, 30));
            scene.game.partialPerkCache.Clear();
            return scene;
        }

        static Unit BringSpecialGuest(CoreGameScene scene, string guestId)
        {
            foreach (UnitData data in UnitData.GetAllUnitDatas())
            {
                if (data is SpecialUnitData special && data.templateId != guestId)
                {
                    special.unlockRequirements = new[] { new LootData.Chest(SpecType.GEMS, int.MaxValue) };
                }
            }
            scene.game.guestsManager.unlockedGuests.Add(UnitData.GetUnitById(guestId).guestIndex);
            for (int i = 0; i < 600; i++)
            {
                EngineLoop.RunFrame(0.1f);
                Unit guest = scene.game.GetUnitByTemplateId(guestId);
                if (guest?.unitState is UnitStateSpecialWaitForClick)
                {
                    return guest;
                }
            }
            return null;
        }

        static void RunSeconds(float seconds)
        {
            for (float t = 0; t < seconds; t += 0.1f)
            {
                EngineLoop.RunFrame(0.1f);
            }
        }

        [Fact]
        public void APerformingWheatLionsTimerCountsDownOnTheViewsTickAndLeavesWithItsView()
        {
            CoreGameScene scene = StartCafeForSpecialGuests();
            Unit lion = BringSpecialGuest(scene, "WheatLionSpecialUnitData");
            scene.view.ViewEventUnitClicked(EventDataPool.instance.GetViewEventUnitClickedData(lion));
            EngineLoop.RunFrame(0.1f);
            MetaManager.MetaView.GetComponentInChildren<SpecialGuestConfirmDialog>().OnAcceptButtonClick();
            RunSeconds(3f);

            UnitStateWheatLionPerform perform = Assert.IsType<UnitStateWheatLionPerform>(lion.unitState);
            UnitViewCompSpecialGuestWheatLion comp = scene.view.GetUnitView(lion.GetInstanceId()).GetUnitViewComp<UnitViewCompSpecialGuestWheatLion>();
            GameObject timer = comp.iconInstance;
            double shown = timer.GetComponent<UITimer>().TimeSpan.TotalSeconds;
            Assert.InRange(shown - perform.cdSecLeft, 0, 0.35);
            Assert.True(shown < perform.originalCD - 2);
            Assert.Equal(shown / perform.originalCD, timer.GetComponent<UIFillBarMulti>().GetFill(), 3);

            scene.game.GetRoomByTemplateId(lion.roomTemplateId).UnitExitRoom(lion.instanceId);
            RunSeconds(0.5f);
            Assert.Null(scene.view.GetUnitView(lion.GetInstanceId()));
            Assert.True(timer == null);
            EngineLoop.Reset();
        }
    }
}
