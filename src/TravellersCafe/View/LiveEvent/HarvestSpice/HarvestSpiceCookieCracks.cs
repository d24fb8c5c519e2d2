/*
 * Provides random cookie-crack sprites with matching mask textures from a single lazily created
 * instance. The six sprites and six masks are kept in parallel arrays, so one random index picks a
 * matching pair. GetRandomCrackSprite loads the chosen mask texture. The caller is expected to
 * hand that mask asset back to ReleaseCrackSprite to unload it.
 */
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice
{
	public class HarvestSpiceCookieCracks
	{
		private static HarvestSpiceCookieCracks instance_;

		/// <summary>
		/// Entry i in crackSprites and entry i in crackMasks describe the same crack. The two
		/// arrays must stay the same length, because the index is drawn from crackSprites.Length
		/// and then used on crackMasks.
		/// </summary>
		private SkyAssetSprite[] crackSprites;
		private AssetData[] crackMasks;

		public static HarvestSpiceCookieCracks Instance
		{
			get
			{
				if (instance_ == null)
				{
					instance_ = new HarvestSpiceCookieCracks();
				}

				return instance_;
			}
		}

		public HarvestSpiceCookieCracks()
		{
			InitializeCrackSprites();
		}

		public void GetRandomCrackSprite(out SkyAssetSprite crackSprite, out AssetData crackMaskAsset, out Texture2D crackMask)
		{
			// If the arrays were never built, all three outputs come back null. ReleaseCrackSprite
			// then ignores the null mask asset.
			if (crackSprites == null)
			{
				crackSprite = null;
				crackMaskAsset = null;
				crackMask = null;
				return;
			}

			// The int overload of Range excludes its upper bound, so six entries give indices 0 to
			// 5.
			int randomIndex = UnityEngine.Random.Range(0, crackSprites.Length);

			crackSprite = crackSprites[randomIndex];
			crackMaskAsset = crackMasks[randomIndex];
			crackMask = crackMaskAsset.Load<Texture2D>();
		}

		public void ReleaseCrackSprite(AssetData crackMaskAsset)
		{
			if (crackMaskAsset == null)
				return;

			crackMaskAsset.Unload<Texture2D>();
		}

		/// <summary>
		/// Virtual so a subclass can supply other sets. It is called from the base constructor, so
		/// an override runs before the subclass constructor body.
		/// </summary>
		protected virtual void InitializeCrackSprites()
		{
			crackSprites = new SkyAssetSprite[] {
				new SkyAssetSprite(SkyAssetSprite.AssetLoadType.ResourceLoad, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_0"),
				new SkyAssetSprite(SkyAssetSprite.AssetLoadType.ResourceLoad, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_1"),
				new SkyAssetSprite(SkyAssetSprite.AssetLoadType.ResourceLoad, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_2"),
				new SkyAssetSprite(SkyAssetSprite.AssetLoadType.ResourceLoad, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_3"),
				new SkyAssetSprite(SkyAssetSprite.AssetLoadType.ResourceLoad, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_4"),
				new SkyAssetSprite(SkyAssetSprite.AssetLoadType.ResourceLoad, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_5"),
			};

			crackMasks = new AssetData[] {
				new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_0_Mask"),
				new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_1_Mask"),
				new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_2_Mask"),
				new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_3_Mask"),
				new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_4_Mask"),
				new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_5_Mask")
			};
		}
	}
}
