/*
 * Attaches a story unit's transport prefab to the sprite's transport anchor, and does nothing when
 * the sprite has no anchor or the template's transport prefab is null or unset.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class StoryUnitSpriteExt
    {
        public static void InitializeTransport(StoryUnitSprite storySprite, StoryUnitTemplate storyTemplate)
        {
            if (storySprite.anchorTransport == null)
            {
                return;
            }
            if (storyTemplate.transportPrefab == null || !storyTemplate.transportPrefab.IsSet())
            {
                return;
            }
            storySprite.anchorTransport.SetPrefab(storyTemplate.transportPrefab);
            storySprite.anchorTransport.AddChild();
        }
    }
}
