using TMPro;

namespace Miraren.UI
{
    public partial class UIOverlayDialog
    {

    }
}
