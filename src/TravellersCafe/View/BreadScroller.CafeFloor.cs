using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class BreadScroller
    {
    }
}
