using I2.Loc;

namespace Miraren.UI.MetaUI
{
    public partial class PopupMessageManager
    {
        /// <summary>
        /// A question: with isYesNo a Yes button (OnYesCallback) and a cancelLoc button, else only an Ok; chest1 is the
        /// cost shown on the answer.
        /// </summary>
        public void PopupMessage(StringParamLoc title, StringParamLoc message, bool isYesNo, StringParamLoc cancelLoc,
            LootData.Chest chest1, DialogCallback OnYesCallback)
        {
            PopupMessage(title, message, isYesNo ? ScriptLocalization.Word.Yes : ScriptLocalization.Word.Ok, null, isYesNo, cancelLoc, chest1,
                OnYesCallback);
        }
    }
}
