/*
 * Fills the base collection's three tile set fields for the Winter festival. Each call to
 * InitializeTileSets builds new lists and new tile set instances, replacing whatever the fields
 * held before.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Template
{
	/// <summary>
	/// The Winter festival's cookie cracker sets: the one Winter regular cookie, the two one-cell
	/// special cookies, and the treasures in three tiers by the points they need (20, 30, 40).
	/// </summary>
	public class CookieCrackerWinterTileSetCollection : CookieCrackerTileSetCollection
	{
		protected override void InitializeTileSets()
		{
			regularSets = new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerWinterCookieRegular1CTileSet()
			};

			// Only one size group is added, so this list has just index 0.
			specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>();
			specialCookieSetsBySize.Add(new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerWinterCookieSpecial1ATileSet(),
				new CookieCrackerWinterCookieSpecial1BTileSet(),
			});

			// The list index is the points tier: index 0 holds the four treasures 1A to 2B, index
			// 1 holds the five from 3A to 4B, and index 2 holds the three from 5A to 6A.
			candyTileSetByPoints = new List<CookieCrackerTreasureTileSet[]>();
			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerWinterTreasure1ATileSet(),
				new CookieCrackerWinterTreasure1BTileSet(),
				new CookieCrackerWinterTreasure2ATileSet(),
				new CookieCrackerWinterTreasure2BTileSet(),
			});

			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerWinterTreasure3ATileSet(),
				new CookieCrackerWinterTreasure3BTileSet(),
				new CookieCrackerWinterTreasure3CTileSet(),
				new CookieCrackerWinterTreasure4ATileSet(),
				new CookieCrackerWinterTreasure4BTileSet(),
			});

			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerWinterTreasure5ATileSet(),
				new CookieCrackerWinterTreasure5BTileSet(),
				new CookieCrackerWinterTreasure6ATileSet(),
			});
		}
	}
}
