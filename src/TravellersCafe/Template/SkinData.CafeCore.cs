using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    public partial class SkinData
    {
        /// <summary>
        /// The skins the staff with this template id can wear.
        /// </summary>
        public static List<SkinData> GetSkinsByStaffId(string staffTemplateId)
        {
            List<SkinData> result = new List<SkinData>();
            foreach (SkinData skin in templateIdToSkin.Values)
            {
                if (skin.staffTemplateId == staffTemplateId)
                {
                    result.Add(skin);
                }
            }
            return result;
        }
    }
}
