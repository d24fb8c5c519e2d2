/*
 * Supplies the mothers day theme's tile sets with the same initializer override as the other
 * themes, replacing the three inherited fields with new instances on each call. It has three
 * regular cookie sets and one special group of two. The candy groups of four, five and three sets
 * are listed in 20, 30 and 40 order, so a group's index follows its place in that sequence.
 */
namespace Miraren.AdorableGarden.Template
{
    using System.Collections.Generic;

    using UnityEngine;
    using Miraren;

    public class CookieCrackerMothersDayTileSetCollection : CookieCrackerTileSetCollection
    {
        protected override void InitializeTileSets()
        {
            regularSets = new CookieCrackerCookieTileSet[]
            {
                new CookieCrackerMothersDayCookieRegular1ATileSet(),
                new CookieCrackerMothersDayCookieRegular1BTileSet(),
                new CookieCrackerMothersDayCookieRegular1CTileSet(),
            };

            specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>();
            specialCookieSetsBySize.Add(new CookieCrackerCookieTileSet[]
            {
                new CookieCrackerMothersDayCookieSpecial1ATileSet(),
                new CookieCrackerMothersDayCookieSpecial1BTileSet(),
            });

            candyTileSetByPoints = new List<CookieCrackerTreasureTileSet[]>();
            // Index 0: the four members each pass 20 and hold one or two positions, with 1A and 1B
            // sharing the origin-only shape.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
#region 20PointsCandyTiles
                new CookieCrackerMothersDayTreasure1ATileSet(),
                new CookieCrackerMothersDayTreasure1BTileSet(),
                new CookieCrackerMothersDayTreasure2ATileSet(),
                new CookieCrackerMothersDayTreasure2BTileSet(),
#endregion 20PointsCandyTiles
            });
            // Index 1: 3A to 3C each hold three positions and 4A holds four, all passing 30.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
#region 30PointsCandyTiles
                new CookieCrackerMothersDayTreasure3ATileSet(),
                new CookieCrackerMothersDayTreasure3BTileSet(),
                new CookieCrackerMothersDayTreasure3CTileSet(),
                new CookieCrackerMothersDayTreasure4ATileSet(),
                new CookieCrackerMothersDayTreasure4BTileSet(),
#endregion 30PointsCandyTiles
            });
            // Added last, so it sits at index 2, after the 20 and 30 groups.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
#region 40PointsCandyTiles
                new CookieCrackerMothersDayTreasure5ATileSet(),
                new CookieCrackerMothersDayTreasure6ATileSet(),
                new CookieCrackerMothersDayTreasure6BTileSet(),
#endregion 40PointsCandyTiles
            });
        }
    }
}
