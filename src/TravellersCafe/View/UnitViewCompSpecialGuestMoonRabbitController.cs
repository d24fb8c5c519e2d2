/*
 * Inherits all of UnitViewCompUIIconController's icon behaviour and overrides nothing.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompSpecialGuestMoonRabbitController : UnitViewCompUIIconController
    {
    }
}
