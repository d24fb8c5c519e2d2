using Miraren;
using Miraren.Numeric;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using CoreGameSettings = Miraren.CoreGameSettings;

namespace LogicProject.Tests
{
    public class CafeFloorTests
    {
        static CoreGameScene StartCafe()
        {
            EngineLoop.Reset();
            return new GameObject("CoreGameScene").AddComponent<CoreGameScene>();
        }

        static AIUnit AddGuest(CoreGameScene scene)
        {
            Unit unit = scene.game.CreateUnit("Rabbit01GuestUnitData");
            scene.game.GetRoomByTemplateId(CoreGameSettings.GetSettings().cafeRoomId).UnitEnterRoom(unit);
            AIUnit aiUnit = new AIUnit(unit);
            scene.ai.unitInstanceToAiUnit.Add(unit.instanceId, aiUnit);
            return aiUnit;
        }

        [Fact]
        public void TC_03_CookServesGuestOnSecondTick()
        {
            CoreGameScene scene = StartCafe();
            AIUnit guest = AddGuest(scene);
            AIActionCook cook = new AIActionCook(0.2f, "PancakeRecipeData");
            guest.AddAiAction(cook);
            int served = 0;
            scene.game.ModelEventGuestServed += data => served++;

            EngineLoop.RunFrame(0.5f);
            Assert.Equal(0, served);
            Assert.IsType<UnitStateCafeCooking>(guest.unit.unitState);

            EngineLoop.RunFrame(0.5f);
            Assert.Equal(1, served);
            Assert.Equal(AIActionStatus.Done, cook.status);
            Assert.Null(guest.unit.unitState);
        }

        [Fact]
        public void TC_06_GuestDialogDataFoundByGuestId()
        {
            GuestDialogData shark = GuestDialogData.GetDataByGuestId("SharkGuestUnitData");
            Assert.IsType<SharkGuestDialogData>(shark);
            Assert.NotEmpty(shark.GetUnlockDialogSequence().dialogSequence);
            Assert.Null(GuestDialogData.GetDataByGuestId("NoSuchGuestUnitData"));
            Assert.Null(GuestDialogData.GetDataByGuestId(null));
        }

        [Fact]
        public void TC_07_BathPaysWholeFlourAndKeepsTheRest()
        {
            CoreGameScene scene = StartCafe();
            string campId = CoreGameSettings.GetSettings().campRoomId;
            DecorSlot bath = scene.game.GetDecorSlot("CampBathDecorSlotData");
            bath.SetDataStoreValue("AIDispatchPassiveUseFlour", new SkyNum(2.7));
            var use = new AIDispatchPassiveUse("BathUse", null, bath.templateId, true, typeof(UnitStateUsingBath), typeof(UnitViewCompCampBath));
            Unit unit = scene.game.CreateUnit("Rabbit01GuestUnitData");
            scene.game.GetRoomByTemplateId(campId).UnitEnterRoom(unit, "CampBathPay");
            AIUnit guest = new AIUnit(unit);
            scene.ai.unitInstanceToAiUnit.Add(unit.instanceId, guest);
            scene.view.GetRoomViewByRoomId(campId).CreateUnitView(scene.game, scene.view, unit, null);
            // The slot is looked up on the first tick; until then the bath counts as full.
            Assert.True(use.IsMaxCapacity(scene.ai.context));
            use.OnUpdate10FPS(scene.ai.context, 0.1f);
            Assert.False(use.IsMaxCapacity(scene.ai.context));
            use.AcceptUnit(scene.ai.context, guest);
            Assert.True(use.IsMaxCapacity(scene.ai.context));

            int payIndex = -1;
            for (int i = 0; i < 600 && payIndex < 0; i++)
            {
                EngineLoop.RunFrame(0.1f);
                use.OnUpdate10FPS(scene.ai.context, 0.1f);
                payIndex = guest.GetAIActionIndexByType<AIActionPay>();
            }

            var pay = (AIActionPay)guest.GetAIActionByIndex(payIndex);
            Assert.Equal(SpecType.FLOUR, pay.rewards[0].specType);
            Assert.Equal(2, pay.rewards[0].dropCount.RoundToInt());
            Assert.Equal(0.7, bath.GetDataStoreValue("AIDispatchPassiveUseFlour", SkyNum.Zero).ToDouble(), 3);
        }

        [Fact]
        public void TC_17_HiredStaffWalksToItsPost()
        {
            CoreGameScene scene = StartCafe();
            Staff chef = scene.game.UnlockStaff("ChefStaffUnitData");
            Assert.Same(chef, scene.game.UnlockStaff("ChefStaffUnitData"));
            long unitId = scene.ai.CreateNewStaff(CoreGameSettings.GetSettings().cafeRoomId, chef.staffId, "CafeEntrance_2");
            AIUnit staffUnit = scene.ai.GetAIUnit(unitId);
            scene.view.GetRoomViewByRoomId(CoreGameSettings.GetSettings().cafeRoomId).CreateUnitView(scene.game, scene.view, staffUnit.unit, null);
            for (int i = 0; i < 300 && !scene.ai.aiStaff.IsInitComplete(staffUnit); i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.True(scene.ai.aiStaff.IsInitComplete(staffUnit));
        }

        [Fact]
        public void TC_18_HeartsAreXpAndStaffDialogsFoundByStaffId()
        {
            CoreGameScene scene = StartCafe();
            Staff chef = scene.game.UnlockStaff("ChefStaffUnitData");
            // One bread heart is one xp; level 1 needs 5 for level 2, so 7 hearts give level 2 with 2 xp.
            scene.game.GiveStaffXP(chef.staffId, 3);
            Assert.Equal(1, chef.lvl);
            Assert.Equal(3, chef.xp);
            scene.game.GiveStaffXP(chef.staffId, 4);
            Assert.Equal(2, chef.lvl);
            Assert.Equal(2, chef.xp);
            Assert.IsType<GardenerDialogData>(DialogData.GetDialogDataByStaffId("GardenerStaffUnitData"));
            Assert.Null(DialogData.GetDialogDataByStaffId("NoSuchStaffUnitData"));
            // The chef has scenes at levels 1 and 2 and none at 3, so the next one after level 2 is later.
            Assert.NotNull(DialogData.GetDialogSequence(DialogData.STAFF_CHEF, 2));
            Assert.Null(DialogData.GetDialogSequence(DialogData.STAFF_CHEF, 3));
            Assert.True(DialogData.GetNextDialogLine(DialogData.STAFF_CHEF, 2) > 3);
        }

        [Fact]
        public void TC_36_OnlyTheNextLoginRewardCanBeClaimedAndTheSeventhDayIsTheLast()
        {
            CoreGameScene scene = StartCafe();
            string loginRewardId = scene.game.GetLoginRewardId();
            scene.game.GetLoginReward(loginRewardId, true).claimedIndex = 2;
            EventDataPool pool = EventDataPool.instance;

            scene.view.ViewEventLoginRewardClaimRequested(pool.GetViewEventLoginRewardClaimRequestedData(loginRewardId, 4));
            Assert.Equal(2, scene.game.GetLoginReward(loginRewardId).claimedIndex);
            scene.view.ViewEventLoginRewardClaimRequested(pool.GetViewEventLoginRewardClaimRequestedData(loginRewardId, 3));
            Assert.Equal(3, scene.game.GetLoginReward(loginRewardId).claimedIndex);

            Assert.Equal(7, LoginRewardData.GetById(loginRewardId).items.Length);
            scene.game.GetLoginReward(loginRewardId).claimedIndex = 6;
            scene.view.ViewEventLoginRewardClaimRequested(pool.GetViewEventLoginRewardClaimRequestedData(loginRewardId, 7));
            Assert.Equal(6, scene.game.GetLoginReward(loginRewardId).claimedIndex);
        }
    }
}
