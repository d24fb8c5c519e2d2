using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A decor's story icon.
    /// </summary>
    public class DecorViewCompStory : DecorViewCompUIIcon
    {
        /// <summary>
        /// A blank prefab has no parts: the icon is a blank start-story button.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            isIconButton = true;
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "story/icons/prefabs", "Icon_StartNextStory") { components = new[] { typeof(UICafeObjectButton), typeof(StartNextStoryButton) } };
        }
    }
}
