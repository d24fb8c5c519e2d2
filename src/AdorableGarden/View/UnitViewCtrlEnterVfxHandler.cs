/*
 * Declares a handler type that adds nothing to its base handler.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlEnterVfxHandler : UnitViewCtrlHandler
    {

    }

}
