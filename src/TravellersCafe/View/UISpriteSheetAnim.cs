/*
 * Steps its renderer through the sprite list, one frame every 1/framesPerSecond seconds, wrapping
 * to the start after the last.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Plays its sprites one after another on render, looping at framesPerSecond.
    /// </summary>
    public class UISpriteSheetAnim : MonoBehaviour
    {
        public SkyAssetSprite[] sprites;
        public SkyAssetSpriteRenderer render;
        public float framesPerSecond = 12f;

        public int CurFrame { get; private set; }

        float frameDelta;

        void Update()
        {
            // Nothing plays without sprites or a renderer, or at a rate of zero or less.
            if (sprites == null || sprites.Length == 0 || render == null || framesPerSecond <= 0f)
            {
                return;
            }
            frameDelta += Time.deltaTime;
            float frameTime = 1f / framesPerSecond;
            if (frameDelta >= frameTime)
            {
                // At 12 fps a frame lasts about 0.083 s, so a 0.1 s step advances one frame and
                // keeps about 0.017 s. One Update never advances more than one frame.
                frameDelta -= frameTime;
                CurFrame = (CurFrame + 1) % sprites.Length;
                render.SetAndUpdateSprite(sprites[CurFrame]);
            }
        }
    }
}
