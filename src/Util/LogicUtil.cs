/*
 * Declares a class whose only member is a private static array of SpecType values.
 */
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.Util
{
    public class LogicUtil
    {
        static SpecType[] storageSpecTypes;
    }
}
