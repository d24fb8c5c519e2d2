/*
 * Draws an avatar into a UI icon through the RenderToUISubView of the meta manager's view. The
 * factory given to it instantiates the avatar icon sprite prefab and sets it up from the avatar.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View {

    public static class UIAvatarIconExt {

        #region Initialize / Unload

        public static void Initialize(BaseGame game, BaseGameView gameView, UIAvatarIcon avatarIcon, Avatar avatar) {
            MetaManager.instance.view.GetSubView<RenderToUISubView>().Render(avatarIcon.iconAnchor, () => {
                AvatarSprite avatarSprite = new SkyAssetPrefab(AssetLoadType.Resources, "avatar/ui/prefabs", "AvatarIconSprite").Instantiate<AvatarSprite>();
                avatarSprite.Initialize(game, gameView, avatar);

                return avatarSprite.gameObject;
            });
        }

        #endregion

    }

}
