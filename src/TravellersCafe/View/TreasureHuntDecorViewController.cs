/*
 * Positions and scales one decoration view on the treasure hunt map from its saved placement data.
 * The view is parented under the background's decoration container and placed at the decoration's
 * stored coordinates. When the view supports flipping and the data asks for it, the view's flip
 * mode picks the method: it either mirrors each listed image or negates the horizontal scale.
 */
using UnityEngine;
using Miraren.UI.MetaUI;
using Miraren.UI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Model;
using Miraren.Loot;
using DG.Tweening;

namespace Miraren.TravellersCafe.View
{
    public static class TreasureHuntDecorViewController
    {
        public static void Initialize(GameLogicContext context, TreasureHuntMapView mapView, TreasureHuntDecorView decorView, TreasureHuntDecor decor)
        {
            decorView.Context = context;
            decorView.mapView = mapView;
            // Passing false keeps local values, so the localPosition and localScale set below are
            // relative to the decoration container.
            decorView.transform.SetParent(mapView.backgroundView.decorParent, false);
            var pos = mapView.backgroundView.origin.position;
            decorView.transform.position = pos;
            decorView.transform.localPosition = new Vector3(decor.pos.x, decor.pos.y, 0);
            decorView.transform.localScale = new Vector3(decor.scale, decor.scale, 1);
            // Both conditions must hold, so a flipped decoration whose prefab cannot flip is shown
            // unflipped.
            if (decorView.isCanFlip && decor.isFlipped)
            {
                switch (decorView.flipMode)
                {
                    case TreasureHuntDecorView.FlipMode.Sprite:
                        foreach (var img in decorView.flipImages) img.flipX = true;
                        break;
                    case TreasureHuntDecorView.FlipMode.Scale:
                        // This overwrites the scale set above, keeping the magnitude and negating
                        // only x; for example, scale 1.5 becomes (-1.5, 1.5, 1).
                        decorView.transform.localScale = new Vector3(-decor.scale, decor.scale, 1);
                        break;
                }
            }
        }
    }
}
