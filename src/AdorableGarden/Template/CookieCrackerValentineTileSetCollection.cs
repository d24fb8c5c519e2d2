using System.Collections.Generic;

namespace Miraren.AdorableGarden.Template
{
	/// <summary>
	/// The Valentine festival's cookie cracker sets. No Valentine tile sets ship with the game data here, so the
	/// board uses the Winter shapes (one regular cookie, two one-cell specials, treasures in three tiers)
	/// until its own sets are added.
	/// </summary>
	public class CookieCrackerValentineTileSetCollection : CookieCrackerTileSetCollection
	{
		protected override void InitializeTileSets()
		{
			regularSets = new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerWinterCookieRegular1CTileSet()
			};

			specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>();
			specialCookieSetsBySize.Add(new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerWinterCookieSpecial1ATileSet(),
				new CookieCrackerWinterCookieSpecial1BTileSet(),
			});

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
