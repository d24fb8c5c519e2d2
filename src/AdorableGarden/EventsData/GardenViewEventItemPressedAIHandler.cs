/*
 * Provides a static helper that grants each item's chest as loot, with the world-click analytics
 * source, and then removes those items from the given floor.
 */
using UnityEngine;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden;
using Miraren;
using UnityEngine.UI;
using Miraren.View;
using Miraren.Analytics;
using Miraren.AdorableGarden.Loot;
using I2.Loc;

namespace Miraren.AdorableGarden.EventsData
{
public partial class GardenViewEventItemPressedAIHandler : GardenViewEventAIHandler{
public static void PickUpItems(Floor floor, List<Item> items, GardenLogicContext context)
{
    // Every item's loot is granted before any item is removed, so the two passes stay separate; an
    // empty list does nothing.
    foreach (var item in items) {
        context.Game.GrantLoot(item.chest, AnalyticsSource.WorldClick);
    }
    foreach (var item in items)
    {
        floor.itemsManager.RemoveItem(item.instanceId);
    }
}
}
}
