/*
 * Maps staff ids to per-staff dialog tables and turns levels into dialog sequences. Each subclass
 * hands the constructor an array in which slot i holds the sequence for level i+1, and a null slot
 * means that level has no dialog. The static lookup derives the subclass name from the staff id,
 * builds the subclass by reflection and caches the result, null included. Both static entry points
 * therefore share one instance per id.
 */
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.Template
{
    public class DialogData
	{
        public const string STAFF_CHEF = "ChefStaffUnitData";
        public const string STAFF_PROMOTER = "PromoterStaffUnitData";
        public const string STAFF_ACCOUNTANT = "AccountantStaffUnitData";
        public const string STAFF_SALESMAN = "SalesmanStaffUnitData";
        public const string STAFF_BAKER = "BakerStaffUnitData";
        public const string STAFF_MUSICIAN = "MusicianStaffUnitData";
        public const string STAFF_ICEBREAKER = "IcebreakerStaffUnitData";
        public const string STAFF_ATTENDANT = "AttendantStaffUnitData";
        public const string STAFF_TREASUREHUNTER = "TreasureHunterStaffUnitData";
        public const string STAFF_WAITER = "WaiterStaffUnitData";
        public const string STAFF_SAILOR = "SailorStaffUnitData";
        public const string STAFF_SEER = "SeerStaffUnitData";
        public const string STAFF_GARDENER = "GardenerStaffUnitData";
        public const string STAFF_GODMOTHER = "GodmotherStaffUnitData";
        public const string STAFF_CHOCOLATIER = "ChocolatierStaffUnitData";
        public const string STAFF_CONFECTIONER = "ConfectionerStaffUnitData";

		public DialogSequence[] dialogSequences;

        static Dictionary<string, DialogData> staffIdToDialogData = new Dictionary<string, DialogData>();

        public DialogData(params DialogSequence[] dialogSequences)
        {
            this.dialogSequences = dialogSequences;
        }

        /// <summary>
        /// Scanning starts at index lvl, which is level lvl+1, and returns the first level that has
        /// a sequence, or -1 if there is none. With slots [seq, null, seq], lvl 0 gives 1, lvl 1
        /// gives 3 and lvl 3 gives -1.
        /// </summary>
        public int GetNextDialogLineLvl(int lvl)
        {
            if(dialogSequences == null)
            {
                return -1;
            }
            for (int i = lvl; i < dialogSequences.Length; i++)
            {
                if(dialogSequences[i] != null)
                {
                    return i + 1;
                }
            }
            return -1;
        }

		public DialogSequence GetDialogSequence(int newLvl)
		{
			// Levels are 1-based, so level 1 reads slot 0. A level outside the array returns null,
			// the same as an empty slot.
			int ind = newLvl - 1;
			if (ind < 0 || ind >= dialogSequences.Length)
			{
				return null;
			}
			return dialogSequences[ind];
		}

        public static DialogData GetDialogDataByStaffId(string staffId)
        {
            if(!staffIdToDialogData.ContainsKey(staffId))
			{
                // For example, "GardenerStaffUnitData" becomes "GardenerDialogData", so a subclass
                // is found only if its name follows this pattern in this namespace.
                string staffDialogDataClassName = staffId.Replace("StaffUnitData", "DialogData");
				var dialog = System.Type.GetType($"Miraren.TravellersCafe.Template.{staffDialogDataClassName}");
				DialogData dialogData = null;
				try
				{
					dialogData = Activator.CreateInstance(dialog) as DialogData;
				}
				catch
				{
					// An unknown type name or a failing constructor ends up here. The null is
					// cached below, so that id is never resolved again.
					dialogData = null;
				}
				staffIdToDialogData.Add(staffId, dialogData);
			}            
			return staffIdToDialogData[staffId];
		}

        public static int GetNextDialogLine(string staffId, int curLvl)
        {
	        var dialogData = GetDialogDataByStaffId(staffId);
	        if (dialogData == null)
	        {
		        return -1;
	        }
	        return dialogData.GetNextDialogLineLvl(curLvl);
        }

        public static DialogSequence GetDialogSequence(string staffId, int newLvl)
        {
            DialogData dialogData = GetDialogDataByStaffId(staffId);
			if (dialogData == null)
			{
				return null;
			}
            return dialogData.GetDialogSequence(newLvl);
		}
    }
}
