/*
 * Supplies the fall theme's tile sets by overriding the base collection's initializer. On each
 * call it assigns freshly built instances to three inherited fields: an array of plain cookie
 * sets, a list holding one group of special cookie sets, and a list of candy groups ordered 20, 30
 * and 40 points. The tile set classes only forward fixed data to their base constructors, so
 * editing this method changes which of them the collection holds.
 */
namespace Miraren.AdorableGarden.Template
{
    using System.Collections.Generic;

    using UnityEngine;
    using Miraren;

    public class CookieCrackerFallTileSetCollection : CookieCrackerTileSetCollection
    {
        protected override void InitializeTileSets()
        {
            regularSets = new CookieCrackerCookieTileSet[]
            {
                new CookieCrackerFallCookieRegular1ATileSet(),
                new CookieCrackerFallCookieRegular1BTileSet(),
                new CookieCrackerFallCookieRegular1CTileSet(),
            };

            specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>();
            // There is only one group, and every member passes the extra {3} array that the
            // regular sets leave out.
            specialCookieSetsBySize.Add(new CookieCrackerCookieTileSet[]
            {
                new CookieCrackerFallCookieSpecial1ATileSet(),
                new CookieCrackerFallCookieSpecial1BTileSet(),
                new CookieCrackerFallCookieSpecial1CTileSet(),
            });

            candyTileSetByPoints = new List<CookieCrackerTreasureTileSet[]>();
            // This is index 0. Both members pass 20 to their base, so the list order, not a
            // lookup, ties this group to that value.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
#region 20PointsCandyTiles
                new CookieCrackerFallTreasure1ATileSet(),
                new CookieCrackerFallTreasure2ATileSet(),
#endregion 20PointsCandyTiles
            });
            // Index 1 holds the 30-point group, with three or four positions per member.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
#region 30PointsCandyTiles
                new CookieCrackerFallTreasure3ATileSet(),
                new CookieCrackerFallTreasure3BTileSet(),
                new CookieCrackerFallTreasure3CTileSet(),
                new CookieCrackerFallTreasure4ATileSet(),
                new CookieCrackerFallTreasure4BTileSet(),
                new CookieCrackerFallTreasure4CTileSet(),
#endregion 30PointsCandyTiles
            });
            // Added last, so it sits at index 2. Its members carry five or six positions.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
#region 40PointsCandyTiles
                new CookieCrackerFallTreasure5ATileSet(),
                new CookieCrackerFallTreasure5BTileSet(),
                new CookieCrackerFallTreasure6ATileSet(),
#endregion 40PointsCandyTiles
            });
        }
    }
}
