/*
 * Supplies the lantern theme's tile sets through the same initializer override as the fall
 * collection, assigning new arrays and lists to the three inherited fields on each call. It has
 * three regular cookie sets and a single special group of two. The candy groups hold four, five
 * and three sets for 20, 30 and 40 points, in that list order. The list position, not a stored
 * key, is what lines each candy group up with the value its members pass.
 */
namespace Miraren.AdorableGarden.Template
{
    using System.Collections.Generic;

    using UnityEngine;
    using Miraren;

    public class CookieCrackerLanternTileSetCollection : CookieCrackerTileSetCollection
    {
        protected override void InitializeTileSets()
        {
            regularSets = new CookieCrackerCookieTileSet[]
            {
                new CookieCrackerLanternCookieRegular1ATileSet(),
                new CookieCrackerLanternCookieRegular1BTileSet(),
                new CookieCrackerLanternCookieRegular1CTileSet(),
            };

            specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>();
            // The special group has two members here, against three in the fall theme.
            specialCookieSetsBySize.Add(new CookieCrackerCookieTileSet[]
            {
                new CookieCrackerLanternCookieSpecial1ATileSet(),
                new CookieCrackerLanternCookieSpecial1BTileSet(),
            });

            candyTileSetByPoints = new List<CookieCrackerTreasureTileSet[]>();
            // Index 0: all four members pass 20 and hold one or two positions.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
#region 20PointsCandyTiles
                new CookieCrackerLanternTreasure1ATileSet(),
                new CookieCrackerLanternTreasure1BTileSet(),
                new CookieCrackerLanternTreasure2ATileSet(),
                new CookieCrackerLanternTreasure2BTileSet(),
#endregion 20PointsCandyTiles
            });
            // Index 1, the 30-point group. 3A, 3B and 3C share one shape, so only 4A and 4B add
            // different footprints.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
#region 30PointsCandyTiles
                new CookieCrackerLanternTreasure3ATileSet(),
                new CookieCrackerLanternTreasure3BTileSet(),
                new CookieCrackerLanternTreasure3CTileSet(),
                new CookieCrackerLanternTreasure4ATileSet(),
                new CookieCrackerLanternTreasure4BTileSet(),
#endregion 30PointsCandyTiles
            });
            // Index 2, the 40-point group, with five or six positions per member.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
#region 40PointsCandyTiles
                new CookieCrackerLanternTreasure5ATileSet(),
                new CookieCrackerLanternTreasure5BTileSet(),
                new CookieCrackerLanternTreasure6ATileSet(),
#endregion 40PointsCandyTiles
            });
        }
    }
}
