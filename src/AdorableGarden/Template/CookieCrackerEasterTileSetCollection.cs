/*
 * Fills the Easter cookie-cracker pools that the base constructor reads: three regular cookies,
 * one group of two special cookies, and three candy groups.
 */
using UnityEngine;
using System.Collections.Generic;
using Miraren;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Template
{
    public class CookieCrackerEasterTileSetCollection : CookieCrackerTileSetCollection
	{
		protected override void InitializeTileSets()
		{
			// Each tile set class can appear only once across all pools, because the base
			// registers sets by class name and a repeated id makes the dictionary add throw.
			regularSets = new CookieCrackerCookieTileSet[]
			{
				new CookieCrackerEasterCookieRegular1ATileSet(),
				new CookieCrackerEasterCookieRegular1BTileSet(),
				new CookieCrackerEasterCookieRegular1CTileSet()
			};

			// Index 0 serves size 1, so any other size gets null from the size lookups.
			specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>() {
				new CookieCrackerCookieTileSet[] {
					new CookieCrackerEasterCookieSpecial1ATileSet(),
					new CookieCrackerEasterCookieSpecial1BTileSet()
				},
			};

			// Group i serves points i + 1; points 2, for example, draws from the six value-30 sets
			// in shuffled order.
			candyTileSetByPoints = new List<CookieCrackerTreasureTileSet[]>() {
				new CookieCrackerTreasureTileSet[] {
					new CookieCrackerEasterTreasure1ATileSet(),
					new CookieCrackerEasterTreasure1BTileSet(),
					new CookieCrackerEasterTreasure2ATileSet(),
					new CookieCrackerEasterTreasure2BTileSet(),
					new CookieCrackerEasterTreasure2CTileSet(),
				},
				new CookieCrackerTreasureTileSet[] {
					new CookieCrackerEasterTreasure3ATileSet(),
					new CookieCrackerEasterTreasure3BTileSet(),
					new CookieCrackerEasterTreasure3CTileSet(),
					new CookieCrackerEasterTreasure4ATileSet(),
					new CookieCrackerEasterTreasure4BTileSet(),
					new CookieCrackerEasterTreasure4CTileSet()
				},
				new CookieCrackerTreasureTileSet[] {
					new CookieCrackerEasterTreasure5ATileSet(),
					new CookieCrackerEasterTreasure6ATileSet()
				}
			};
		}
	}
}
