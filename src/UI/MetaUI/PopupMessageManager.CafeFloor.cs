using I2.Loc;

namespace Miraren.UI.MetaUI
{
    public partial class PopupMessageManager
    {
    }
}
