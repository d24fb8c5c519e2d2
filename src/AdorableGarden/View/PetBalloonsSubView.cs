/*
 * Manages the layer of drifting balloons. Initialize stores the game and game view and hands setup
 * to PetBalloonsSubViewExt, SpawnBalloon forwards a position and size there, and OnDestroy runs
 * the Ext unload.
 */
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The pet event's balloons and crates drifting over a game view; PetBalloonsSubViewExt holds its logic.
    /// </summary>
    public class PetBalloonsSubView : MonoBehaviour
    {
        public UIObjectPool ballonsPool;
        public Camera cam;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            PetBalloonsSubViewExt.OnInitialize(game, gameView, this);
        }

        public void SpawnBalloon(Vector3 position, PetBalloonView.Sizes size) => PetBalloonsSubViewExt.SpawnBalloon(game, gameView, this, position, size);

        void OnDestroy()
        {
            // game is null when Initialize never ran, and the unload is skipped then.
            if (game != null)
                PetBalloonsSubViewExt.OnUnload(game, gameView, this);
        }
    }
}
