using I2.Loc;

namespace Miraren.AdorableGarden.Template
{
    public static class StaffCategoryExt
    {
        /// <summary>
        /// The category's name in the player's language (term StaffCategory/&lt;name&gt;).
        /// </summary>
        public static string Localize(this StaffCategory category)
        {
            return LocalizationManager.GetTranslation("StaffCategory/" + category);
        }
    }
}
