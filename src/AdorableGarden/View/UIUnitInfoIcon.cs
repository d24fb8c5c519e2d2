using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A unit shown in the UI as a render of its sprite (an avatar dressed as Avatar, or as the
    /// game's avatar of that unit); isStaticPose holds it still.
    /// </summary>
    public class UIUnitInfoIcon : MonoBehaviour
    {
        public RenderToUITargetAnchor anchorIcon;
        public bool isStaticPose;
        public string TemplateId;
        public Model.Avatar Avatar;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string templateId, Model.Avatar avatar = null)
        {
            this.game = game;
            this.gameView = gameView;
            TemplateId = templateId;
            Avatar = avatar;
            OnInitialize();
        }

        public void OnInitialize() => UIUnitInfoIconExt.OnInitialize(game, gameView, this);
        public void OnUnload() => UIUnitInfoIconExt.OnUnload(game, gameView, this);
    }
}
