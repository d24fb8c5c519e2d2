using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A face or hair option, shown by its icon.
    /// </summary>
    public class UIAvatarOptionPrefab : UIAvatarOption
    {
        public SkyAssetSpriteRenderer iconRndr;

        protected override void OnInitialize(AvatarDef def)
        {
            iconRndr?.SetAndUpdateSprite(def.icon);
        }
    }
}
