/*
 * Shows and upgrades a prop's sprites, one PropSprite per anchor. An upgrade either runs at once
 * or, when upgrades are manual, waits in a coroutine on the game view until no overlay is in
 * front. It then reveals the prop or pings it, and plays a pooled level-up effect at each sprite.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.View
{
	public static class PropViewExt
	{
		public static void Initialize(GardenGame game, GardenGameView gameView, PropView propView, bool isDisplay)
        {
            foreach (Anchor propSpriteAnchor in propView.anchorPropSprites)
            {
				PropSprite propSprite = propSpriteAnchor.AddOrGetChild<PropSprite>();
                // Each sprite's sorting group is registered with the prop view before the starting
                // sorting layer is applied.
                propView.AddSortingGroup(propSprite.sortingGroup);
			    propView.SetSortingLayer(propView.startingSortLayer);
                propSprite.SetDisplay(isDisplay);
            }
        }

        public static void UpgradeProp(GardenGame game, GardenGameView gameView, PropView propView)
        {
            if (ConfigUtilExt.IsUpgradeManual())
            {
                gameView.StartCoroutine(WaitToUpgradeProp(game, gameView, propView));
            }
            else
            {
                HandleUpgradeProp(game, gameView, propView);
            }
        }

        private static System.Collections.IEnumerator WaitToUpgradeProp(GardenGame game, GardenGameView gameView, PropView propView)
        {
            OverlaySubView OverlaySubView = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
            // Polls once per frame until the front overlay is gone.
            while (OverlaySubView.GetFrontOverlay() != null)
            {
                yield return null;
            }
            HandleUpgradeProp(game, gameView, propView);
        }

        private static void HandleUpgradeProp(GardenGame game, GardenGameView gameView, PropView propView)
        {
            foreach (Anchor propSpriteAnchor in propView.anchorPropSprites)
            {
                PropSprite propSprite = propSpriteAnchor.AddOrGetChild<PropSprite>();
                // A hidden prop is revealed with the Display trigger, while one already shown gets
                // Ping.
                if (!propView.IsDisplayed)
                {
                    propSprite.SetDisplay(true);
                    propSprite.anim.SetTrigger("Display");
                }
                else
                {
                    propSprite.anim.SetTrigger("Ping");
                }

                // Effects come from the garden view's pool, which GardenViewExt.OnUnload releases.
                var vfxItemLevelUp = gameView.GetSubView<GardenSubView>().GardenView.vfxItemLevelUpPool.Get();
                vfxItemLevelUp.transform.position = propSprite.transform.position;
            }
        }
	}
}
