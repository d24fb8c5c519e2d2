/*
 * Supplies the New Year tile sets by overriding InitializeTileSets, which assigns new
 * regular-cookie, special-cookie and treasure containers to fields declared in the base class.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTileSetCollection : CookieCrackerTileSetCollection
	{
		protected override void InitializeTileSets()
		{
			regularSets = new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerNewYearCookieRegular1ATileSet(),
				new CookieCrackerNewYearCookieRegular1BTileSet(),
				new CookieCrackerNewYearCookieRegular1CTileSet()
			};

			// Only one special group is added, so index 0 holds both one-cell specials scoring 3.
			specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>();
			specialCookieSetsBySize.Add(new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerNewYearCookieSpecial1ATileSet(),
				new CookieCrackerNewYearCookieSpecial1BTileSet(),
			});

			// Treasure groups are appended in ascending required points: index 0 holds the
			// 20-point pieces, index 1 the 30-point pieces, and index 2 the 40-point pieces.
			candyTileSetByPoints = new List<CookieCrackerTreasureTileSet[]>();
			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerNewYearTreasure1ATileSet(),
				new CookieCrackerNewYearTreasure1BTileSet(),
				new CookieCrackerNewYearTreasure2ATileSet(),
				new CookieCrackerNewYearTreasure2BTileSet(),
			});

			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerNewYearTreasure3ATileSet(),
				new CookieCrackerNewYearTreasure3BTileSet(),
				new CookieCrackerNewYearTreasure4ATileSet(),
				new CookieCrackerNewYearTreasure4BTileSet()
			});

			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerNewYearTreasure5ATileSet(),
				new CookieCrackerNewYearTreasure5BTileSet(),
				new CookieCrackerNewYearTreasure6ATileSet()
			});
		}
	}
}
