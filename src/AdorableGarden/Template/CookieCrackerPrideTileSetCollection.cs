/*
 * Supplies the Pride tile sets by overriding InitializeTileSets, which assigns new regular-cookie,
 * special-cookie and treasure containers to fields declared in the base class.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTileSetCollection : CookieCrackerTileSetCollection
	{
		protected override void InitializeTileSets()
		{
			regularSets = new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerPrideCookieRegular1ATileSet(),
				new CookieCrackerPrideCookieRegular1BTileSet(),
				new CookieCrackerPrideCookieRegular1CTileSet()
			};

			// Only one special group is added, so index 0 holds all three one-cell specials
			// scoring 3.
			specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>();
			specialCookieSetsBySize.Add(new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerPrideCookieSpecial1ATileSet(),
				new CookieCrackerPrideCookieSpecial1BTileSet(),
				new CookieCrackerPrideCookieSpecial1CTileSet()
			});

			// Treasure groups are appended in order of required points: index 0 holds the 20-point
			// pieces, index 1 the six 30-point pieces, and index 2 the 5A and 6A pieces at 40.
			candyTileSetByPoints = new List<CookieCrackerTreasureTileSet[]>();
			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerPrideTreasure1ATileSet(),
				new CookieCrackerPrideTreasure1BTileSet(),
				new CookieCrackerPrideTreasure2ATileSet(),
				new CookieCrackerPrideTreasure2BTileSet(),
			});

			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerPrideTreasure3ATileSet(),
				new CookieCrackerPrideTreasure3BTileSet(),
				new CookieCrackerPrideTreasure3CTileSet(),
				new CookieCrackerPrideTreasure4ATileSet(),
				new CookieCrackerPrideTreasure4BTileSet(),
				new CookieCrackerPrideTreasure4CTileSet()
			});

			candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
			{
				new CookieCrackerPrideTreasure5ATileSet(),
				new CookieCrackerPrideTreasure6ATileSet()
			});
		}
	}
}
