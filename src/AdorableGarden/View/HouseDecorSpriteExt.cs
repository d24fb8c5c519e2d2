/*
 * Binds a decor sprite to its model decor by looking up the house of the view's house type and
 * then the decor with the given instance id. When the house is not found, HouseDecor is set to
 * null.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class HouseDecorSpriteExt
    {
        public static void Initialize(HouseGame game, HouseGameView gameView, HouseView houseView, HouseDecorSprite decorSprite, string decorId, long instanceId)
        {
            HouseDecor decor = game.houseManager.GetHouse(houseView.HouseType)?.GetHouseDecor(instanceId);
            decorSprite.HouseDecor = decor;
        }
    }
}
