using Miraren.TravellersCafe.Template;
using Xunit;

namespace LogicProject.Tests
{
    public class CafeFloorTests
    {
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
        public void TC_18_StaffDialogDataFoundByStaffIdAndLevel()
        {
            Assert.IsType<GardenerDialogData>(DialogData.GetDialogDataByStaffId("GardenerStaffUnitData"));
            Assert.Null(DialogData.GetDialogDataByStaffId("NoSuchStaffUnitData"));
            // The chef has scenes at levels 1 and 2 and none at 3, so the next one after level 2 is later.
            Assert.NotNull(DialogData.GetDialogSequence(DialogData.STAFF_CHEF, 2));
            Assert.Null(DialogData.GetDialogSequence(DialogData.STAFF_CHEF, 3));
            Assert.True(DialogData.GetNextDialogLine(DialogData.STAFF_CHEF, 2) > 3);
        }
    }
}
