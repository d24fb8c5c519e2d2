using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// LootFlyUpIcon; LootFlyUpIconExt holds its logic.
    /// </summary>
    public class LootFlyUpIcon : MonoBehaviour
    {

    }
}
