/*
 * Parents a box's world-space view under the tower's world content root and makes it follow the
 * box's UI element. It then picks the sprites, shows the question mark while the box is unrevealed
 * and sorts by row.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static class UITowerGridBoxWorldViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UITowerGridBoxWorldView boxWorldView, Vector2Int coord, bool isFancy, bool isRevealed)
        {
            boxWorldView.transform.SetParent(boxWorldView.TowerView.WorldContentRoot, false);

            boxWorldView.FollowObject.target = boxWorldView.BoxView.transform;

            int lastSpriteIndex = boxWorldView.BoxSpriteSelector.sprites.Length - 1;
            // The int overload of Random.Range excludes its upper bound, so with 4 sprites plain
            // boxes draw 0 to 2 and only fancy boxes use 3.
            boxWorldView.BoxSpriteSelector.SetSpriteIndex(isFancy ? lastSpriteIndex : Random.Range(0, lastSpriteIndex));
            boxWorldView.HoleSpriteSelector.SetSpriteIndex(isFancy ? 1 : 0);

            boxWorldView.QuestionmarkGroup.SetActive(!isRevealed);
            boxWorldView.SortingGroup.sortingOrder = coord.y;
        }
    }
}
