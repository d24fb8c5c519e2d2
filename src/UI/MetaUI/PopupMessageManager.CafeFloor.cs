using I2.Loc;

namespace Miraren.UI.MetaUI
{
    public partial class PopupMessageManager
    {
        /// <summary>
        /// A question with a price (chest1): isYesNo shows Yes and the cancel button (cancelLoc), otherwise only Ok.
        /// OnYesCallback runs on Yes.
        /// </summary>
        public void PopupMessage(StringParamLoc title, StringParamLoc message, bool isYesNo, StringParamLoc cancelLoc, LootData.Chest chest1, DialogCallback OnYesCallback)
        {
            PopupMessage(title, message, isYesNo ? ScriptLocalization.Word.Yes : ScriptLocalization.Word.Ok, null, isYesNo, cancelLoc, chest1, OnYesCallback);
        }
    }
}
