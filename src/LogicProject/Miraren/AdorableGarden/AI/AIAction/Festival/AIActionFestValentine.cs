/*
 * Declares an empty internal class with no fields or methods.
 */
using Miraren;
using UnityEngine;

namespace LogicProject.Miraren.AdorableGarden.AI.AIAction.Festival
{
    class AIActionFestValentine
    {
    }
}
