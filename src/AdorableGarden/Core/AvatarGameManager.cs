using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.Core
{
    /// <summary>
    /// The avatar creator scene's root: creates the creator's model with both avatars randomised,
    /// its view with the creator screen, and hands the view's picks (face, skin, hair, hair colour, finalize) to the
    /// avatar view-event handlers.
    /// </summary>
    public class AvatarGameManager : MonoBehaviour
    {
        public AvatarLogicContext context { get; private set; }

        void Awake()
        {
            GardenStartTemplates.Register();
            AvatarGame game = new AvatarGame();
            game.Initialize();
            AvatarGameView gameView = new GameObject("AvatarGameView").AddComponent<AvatarGameView>();
            gameView.transform.SetParent(transform, false);
            context = new AvatarLogicContext(game, gameView, new BaseGameAI());
            gameView.ViewEventAvatarFaceChange += eventData => AvatarViewEventAIHandler.GetAndExecute(context, eventData);
            gameView.ViewEventAvatarSkinColorChange += eventData => AvatarViewEventAIHandler.GetAndExecute(context, eventData);
            gameView.ViewEventAvatarHairChange += eventData => AvatarViewEventAIHandler.GetAndExecute(context, eventData);
            gameView.ViewEventAvatarHairColorChange += eventData => AvatarViewEventAIHandler.GetAndExecute(context, eventData);
            gameView.ViewEventAvatarFinalize += eventData => AvatarViewEventAIHandler.GetAndExecute(context, eventData);
            AvatarGameSubView avatarSubView = new GameObject("AvatarGameSubView").AddComponent<AvatarGameSubView>();
            avatarSubView.transform.SetParent(gameView.transform, false);
            avatarSubView.OnInitialize(game, gameView);
        }
    }
}
