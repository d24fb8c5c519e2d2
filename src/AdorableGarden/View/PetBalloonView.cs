/*
 * Represents one drifting balloon. Initialize clears the visible sprite and hands size-specific
 * setup to PetBalloonViewExt. Each frame, Update moves the transform to whatever
 * UpdatePositionFunc returns for that frame's delta time. Release stops that movement and returns
 * the object to its pool, or destroys it when it has no pool child.
 */
using System;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One drifting pet-event balloon or crate; PetBalloonViewExt holds its logic.
    /// </summary>
    public class PetBalloonView : MonoBehaviour
    {
        public enum Sizes
        {
            Single,
            SmallCrate,
            MidCrate,
            BigCrate,
            SuperCrate,
            FullYard,
            Floor,
            OneThird,
        }

        public SpriteRenderer SingleBalloon;
        public SpriteRenderer SmallCrateBalloon;
        public SpriteRenderer SuperCrateBalloon;
        public SpriteSelector SingleBalloonSelector;
        public SpriteSelector SmallCrateSelector;
        public Camera Camera { get; set; }
        public SpriteRenderer VisibleSprite { get; set; }
        public Vector3 WindMapShift { get; set; }
        /// <summary>
        /// Called every frame with the delta time and this view; while it is null the transform
        /// stays where it is.
        /// </summary>
        public Func<float, PetBalloonView, Vector3> UpdatePositionFunc { get; set; }
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, Camera camera, Sizes size)
        {
            this.game = game;
            this.gameView = gameView;
            // Cleared before the Ext setup, so a sprite from an earlier use of a pooled instance
            // is not carried into the new setup.
            VisibleSprite = null;
            PetBalloonViewExt.Initialize(game, gameView, this, camera, size);
        }

        public void Unload() => PetBalloonViewExt.Unload(game, gameView, this);

        public void Release()
        {
            // Cleared before release, so a pooled instance waiting for reuse stops moving until a
            // new function is set.
            UpdatePositionFunc = null;
            var poolChild = GetComponent<GameObjectPoolChild>();
            // Destroy is the fallback for an instance that has no GameObjectPoolChild.
            if (poolChild != null)
                poolChild.Release();
            else
                Destroy(gameObject);
        }

        void Update()
        {
            if (UpdatePositionFunc != null)
                transform.position = UpdatePositionFunc(Time.deltaTime, this);
        }
    }
}
