/*
 * Supplies the School tile sets by overriding InitializeTileSets, which replaces the base class's
 * regular, special and treasure containers with new arrays and lists on each call.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerSchoolTileSetCollection : CookieCrackerTileSetCollection
	{
		protected override void InitializeTileSets()
		{
			regularSets = new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerSchoolCookieRegular1ATileSet(),
				new CookieCrackerSchoolCookieRegular1BTileSet(),
				new CookieCrackerSchoolCookieRegular1CTileSet()
			};

			specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>();
			// The single special group sits at index 0 and holds three one-cell specials scoring
			// 3.
			specialCookieSetsBySize.Add(new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerSchoolCookieSpecial1ATileSet(),
				new CookieCrackerSchoolCookieSpecial1BTileSet(),
				new CookieCrackerSchoolCookieSpecial1CTileSet()
			});

			// Treasure groups are appended in a fixed order, so index 0 is the first group, whose
			// 1A, 1B and 1C pieces each need 20 points.
			candyTileSetByPoints = new List<CookieCrackerTreasureTileSet[]>();
			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerSchoolTreasure1ATileSet(),
				new CookieCrackerSchoolTreasure1BTileSet(),
				new CookieCrackerSchoolTreasure1CTileSet(),
				new CookieCrackerSchoolTreasure2ATileSet(),
				new CookieCrackerSchoolTreasure2BTileSet(),
				new CookieCrackerSchoolTreasure2CTileSet()
			});

			// This second group, at index 1, is the largest, with eight pieces from 3A through 4D.
			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerSchoolTreasure3ATileSet(),
				new CookieCrackerSchoolTreasure3BTileSet(),
				new CookieCrackerSchoolTreasure3CTileSet(),
				new CookieCrackerSchoolTreasure3DTileSet(),
				new CookieCrackerSchoolTreasure4ATileSet(),
				new CookieCrackerSchoolTreasure4BTileSet(),
				new CookieCrackerSchoolTreasure4CTileSet(),
				new CookieCrackerSchoolTreasure4DTileSet()
			});

			// The third group, at index 2, holds only the 5A and 6A pieces.
			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerSchoolTreasure5ATileSet(),
				new CookieCrackerSchoolTreasure6ATileSet()
			});
		}
	}
}
