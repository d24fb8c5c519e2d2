/*
 * Camp food request decor controller with no members, so it behaves exactly as the base
 * DecorViewCompController.
 */
using Miraren.TravellersCafe.Template;
using UnityEngine;
using Miraren.UI;
using Miraren.Numeric;
using Miraren.Audio;
using Miraren.Util;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompCampFoodRequestController : DecorViewCompController
    {
        // handled in unit
    }
}
