using System.Collections.Generic;

namespace Miraren.AdorableGarden.Template
{
    public partial class UnitTemplate
    {
        /// <summary>
        /// The template ids of every gardener (staff) unit.
        /// </summary>
        public static List<string> GetStaffUnitTemplateIds()
        {
            List<string> staffTemplateIds = new List<string>();
            foreach (UnitTemplate template in All)
            {
                if (template is StaffUnitTemplate)
                {
                    staffTemplateIds.Add(template.templateId);
                }
            }
            return staffTemplateIds;
        }
    }

    /// <summary>
    /// A common gardener: the free choice when a floor hires.
    /// </summary>
    public class CommonStaffUnitTemplate : StaffUnitTemplate
    {
    }

    /// <summary>
    /// A rare gardener; its subclasses are the rare kinds a floor may be offered.
    /// </summary>
    public class RareStaffUnitTemplate : StaffUnitTemplate
    {
    }

    /// <summary>
    /// An epic gardener; its subclasses are the epic kinds a floor may be offered.
    /// </summary>
    public class EpicStaffUnitTemplate : StaffUnitTemplate
    {
    }

    /// <summary>
    /// The mystery-gift epic gardener, never offered to new players.
    /// </summary>
    public class MysteryGiftEpicUnitTemplate : EpicStaffUnitTemplate
    {
    }
}
