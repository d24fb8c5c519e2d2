using UnityEngine;
using System.Collections.Generic;
using Miraren;

namespace Miraren.AdorableGarden.Template
{
	/*
	 * CookieCrackerTileSetCollection
	 * Keeps a collection of TileSets for easy access
	 */
	public abstract class CookieCrackerTileSetCollection
	{
		// list of container fields you should initialize in InitializeTileSets
		// donot need to add all instances here - the constractor will take care of it 
		// by registering every tile set held in the fields below

		// TileSets are initialized in the InitializeTileSets function that every derived class must implement
		protected abstract void InitializeTileSets();

		// Every derived class have to implement its own logic to fill these fields using the abstract InitializeTileSets
		protected CookieCrackerCookieTileSet[] regularSets;
		/// <summary>
		/// The index in each list is the size or points value minus one, so list length sets how
		/// many groups exist.
		/// </summary>
		protected List<CookieCrackerCookieTileSet[]> specialCookieSetsBySize;
		protected List<CookieCrackerTreasureTileSet[]> candyTileSetByPoints;

		// This dictonary is filled out in the constructor, using its class name as the key id string
		// works like a constant string id
		private Dictionary<string, CookieCrackerTileSet> tileSetInstances;

		/// <summary>
		/// int.MaxValue marks a set that has never been drawn, so the first draw always shuffles.
		/// </summary>
		private int lastUsedRegularIndex = int.MaxValue;
		/// <summary>
		/// One entry per group, added in the constructor. It must match the group counts assigned
		/// by InitializeTileSets.
		/// </summary>
		private List<int> lastUsedSpecialIndex = new List<int>();
		private List<int> lastUsedCandyIndex = new List<int>();

		public CookieCrackerTileSetCollection()
		{
			// This runs before any derived constructor body, so overrides can rely only on field
			// initializers. It must assign all three fields, or the loops below throw.
			InitializeTileSets();

			// initialize the lastIndex arrays for special CookieCrackerCookieTileSets 
			for (int i = 0; i < specialCookieSetsBySize.Count; i++)
				lastUsedSpecialIndex.Add(int.MaxValue);

			// register the cookie tile sets by id
			tileSetInstances = new Dictionary<string, CookieCrackerTileSet>();
			// Ids are class names and Dictionary.Add throws on a duplicate key, so each tile-set
			// class may appear only once across all groups.
			foreach (CookieCrackerCookieTileSet tileSet in regularSets)
				tileSetInstances.Add(tileSet.id, tileSet);
			foreach (CookieCrackerCookieTileSet[] setBySize in specialCookieSetsBySize)
				foreach (CookieCrackerCookieTileSet tileSet in setBySize)
					tileSetInstances.Add(tileSet.id, tileSet);

			// initialize the lastIndexTIle arrays for candy (CookieCrackerTreasureTileSet) 
			for (int i = 0; i < candyTileSetByPoints.Count; i++)
				lastUsedCandyIndex.Add(int.MaxValue);

			// register the candy tile sets by id
			foreach (CookieCrackerTreasureTileSet[] setByPoints in candyTileSetByPoints)
				foreach (CookieCrackerTreasureTileSet tileSet in setByPoints)
					tileSetInstances.Add(tileSet.id, tileSet);
		}
		



		/// Access
		public CookieCrackerCookieTileSet[] GetRegularSet()
        {
			// Returns the current field, which every reshuffle in GetNextRegularCookie reassigns.
			return regularSets;
        }
		/// <summary>
		/// Deals every regular set once in random order, then reshuffles. The array must not be
		/// empty.
		/// </summary>
		public CookieCrackerCookieTileSet GetNextRegularCookie(RandomUtil.Generator random)
		{
			// check if we should shuffle our cookie set
			if (lastUsedRegularIndex >= regularSets.Length)
			{
				regularSets = ArrayUtil.Shuffle(regularSets, random);
				lastUsedRegularIndex = 0;
			}

			// Returns and then advances, so reaching Length triggers the next shuffle.
			return regularSets[lastUsedRegularIndex++];
		}
		/// <summary>
		/// Size 1 maps to the first group. Zero, negative sizes, or sizes past the list give null.
		/// </summary>
		public CookieCrackerCookieTileSet[] GetSpecialCookieSetBySize(int size)
		{
			int index = size - 1;
			if (index < 0)
				return null; // no tile set for this size (like the regular)
			if (index >= specialCookieSetsBySize.Count)
				return null; // the number of sizes could'nt fit this size

			return specialCookieSetsBySize[index];
		}

		public CookieCrackerCookieTileSet GetNextSpecialCookieBySize(RandomUtil.Generator random, int size)
		{
			int index = size - 1;

			CookieCrackerCookieTileSet[] setBySize = GetSpecialCookieSetBySize(size);

			if (setBySize == null)
				return null;

			// Each size keeps its own draw position and reshuffles independently of the others.
			if (lastUsedSpecialIndex[index] >= setBySize.Length)
			{
				specialCookieSetsBySize[index] = ArrayUtil.Shuffle(specialCookieSetsBySize[index], random);
				lastUsedSpecialIndex[index] = 0;
			}

			return specialCookieSetsBySize[index][lastUsedSpecialIndex[index]++];
		}

		/// <summary>
		/// points selects a group by position, not by treasure value: points 1 is the first group.
		/// Out-of-range points give null.
		/// </summary>
		public CookieCrackerTreasureTileSet GetNextCandyTileSetBySize(RandomUtil.Generator random, int points)
		{
			int index = points - 1;
			
			// check that its a valid points asked
			if (index < 0 || index >= candyTileSetByPoints.Count)
				return null;

			// shuffle if needed
			if (lastUsedCandyIndex[index] >= candyTileSetByPoints[index].Length)
			{
				candyTileSetByPoints[index] = ArrayUtil.Shuffle(candyTileSetByPoints[index], random);
				lastUsedCandyIndex[index] = 0;
			}

			return candyTileSetByPoints[index][lastUsedCandyIndex[index]++];
		}
		/// <summary>
		/// Unknown ids give null, and a null id throws from ContainsKey.
		/// </summary>
		public CookieCrackerTileSet GetTileSetById(string id)
		{
			if (tileSetInstances != null && tileSetInstances.ContainsKey(id))
				return tileSetInstances[id];
			else
				return null;
		}
	}



	// cookie tile sets
	public class CookieCrackerCookieTileSet : CookieCrackerTileSet
	{
		public SkyAssetSprite[] spriteAssets;
		public int[] hpOverwrite;
		private SkyAssetSprite[] crackSprites;
		private AssetData[] crackMasks;

		public CookieCrackerCookieTileSet(Vector2Int[] tiles, SkyAssetSprite[] skyAssetSprites, int[] scores = null, SkyAssetSprite[] crackSprites = null, AssetData[] crackMasks = null) : base(tiles)
		{
			this.spriteAssets = skyAssetSprites;
			this.hpOverwrite = scores;
			this.crackSprites = crackSprites;
			this.crackMasks = crackMasks;
		}

		/// <summary>
		/// Picks with UnityEngine.Random rather than a passed generator. crackMasks needs an entry
		/// for every crackSprites index, and the mask texture is loaded on each call.
		/// </summary>
		public void GetRandomCrackSprite(out SkyAssetSprite crackSprite, out AssetData crackMaskAsset, out Texture2D crackMask)
		{
			// return if there are no cracksprites attached
			if (crackSprites == null || crackSprites.Length == 0)
			{
				crackSprite = null;
				crackMaskAsset = null;
				crackMask = null;
				return;
			}

			int index = Random.Range(0, crackSprites.Length);
			crackSprite = crackSprites[index];
			crackMaskAsset = crackMasks[index];
			crackMask = crackMaskAsset.Load<Texture2D>();
		}
	}

	// Original standard TileSet class
	public class CookieCrackerTileSet
	{
		public string id;
		public Vector2Int[] positions;

		/// <summary>
		/// id is the runtime type name, so each subclass gets its own id and all instances of one
		/// class share it.
		/// </summary>
		public CookieCrackerTileSet(Vector2Int[] positions)
		{
			id = GetType().Name;
			this.positions = positions;
		}
	}

	/// <summary>
	/// value is stored on the set; the collection groups treasures by list position, not by value.
	/// </summary>
	public class CookieCrackerTreasureTileSet : CookieCrackerTileSet
	{
		public SkyAssetPrefab prefabAsset;
		public int value;

		public CookieCrackerTreasureTileSet(int requiredPoints, Vector2Int[] tiles, SkyAssetPrefab skyAssetPrefab) : base(tiles)
		{
			this.prefabAsset = skyAssetPrefab;
			this.value = requiredPoints;
		}
	}
}
