/*
 * Empty Buff subclass with only a parameterless constructor; it adds no behaviour of its own.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffFairy : Buff
    {
        public BuffFairy()
        {
        }
    }
}
