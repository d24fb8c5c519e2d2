/*
 * Runs the chest-opening overlay through state kept on the view, which these static methods share.
 * OnInitialize resets the view, loads an optional intro chest prefab and calls SetChests, which
 * copies the chests, computes each chest's starting owned count and prepares one item page per
 * chest. OnOpened starts PlayCeremony, a coroutine that waits for initialization, plays the intro,
 * then steps through each chest page on clicks. For list-only mode or several chests it then shows
 * every chest and bonus chest on a list page before closing. SetBonusChests subtracts bonus drops
 * from the starting counts. OnUnload moves item pages into cacheItemPages_, where
 * InstantiateItemPage can reuse them.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Miraren.Loot;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Audio;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
	public static class UIChestOpeningViewController
	{
		#region public functions
		public static void OnInitialize(CoreGame game, CoreGameView gameView, UIChestOpeningView chestOpenView, System.Collections.Generic.IEnumerable<LootData.Chest> chests, string title, bool showItemListOnly, SkyAssetPrefab chestPrefab)
		{
			chestOpenView.Unload();

			chestOpenView.CurChestIndex = 0;
			chestOpenView.CurPage = null;           

			if(chestOpenView.anchorIntroPage != null && chestPrefab != null)
			{
				// Kept inactive until PlayCeremony reaches the intro step and activates it.
				chestOpenView.anchorIntroPage.gameObject.SetActive(false);
				UIAnchor anchor = chestOpenView.anchorIntroPage.AddOrGetChild<UIAnchor>();
				anchor?.SetPrefab(chestPrefab);
				anchor?.AddChild();
			}

			chestOpenView.itemListPage.gameObject.SetActive(false);

			// PlayCeremony polls isInitialized_ before doing anything past its first frame.
			chestOpenView.isInitialized_ = true;
			chestOpenView.showItemListOnly_ = showItemListOnly;
        
			// WaitForButtonClick accepts clicks only while this is true.
			chestOpenView.isInteractable_ = true;

			SetChests(chestOpenView, chests, title, chestOpenView.showItemListOnly_);
		}

		public static void OnUnload(CoreGame game, CoreGameView gameView, UIChestOpeningView chestOpenView)
		{
			chestOpenView.CurChestIndex = 0;
			chestOpenView.CurPage = null;           

			chestOpenView.chests_ = null;
			chestOpenView.bonusChests_ = null;

			// Pages are kept in cacheItemPages_ for reuse rather than dropped; InstantiateItemPage
			// removes matching pages from this list.
			chestOpenView.cacheItemPages_ = chestOpenView.itemPages_;
			if(chestOpenView.cacheItemPages_ != null)
            {
				foreach(var page in chestOpenView.cacheItemPages_)
                {
					page?.Unload();
					page?.gameObject.SetActive(false);
                }
            }

			chestOpenView.itemPages_ = null;
			chestOpenView.originalCounts_?.Clear();
            
			chestOpenView.isInitialized_ = false;
			chestOpenView.listPool?.ReleaseAll();

			chestOpenView.anchorIntroPage?.Unload();

			// Mirrors the hide in SetChests, so the wait canvas does not stay up when the view
			// unloads before chests were set.
			if(chestOpenView.isLoadingScreenLoaded_)
            {
				MetaManager.instance.HidePleaseWaitCanvas("UIChestOpeningView.WaitForServerResponse");
				chestOpenView.isLoadingScreenLoaded_ = false;
            }

			// Stopping the coroutine skips PlayCeremony's own reset of IsPlaying, so it is cleared
			// below.
			if(chestOpenView.ceremonyCoroutine_ != null)
			{
				chestOpenView.StopCoroutine(chestOpenView.ceremonyCoroutine_);
				chestOpenView.ceremonyCoroutine_ = null;
			}

			chestOpenView.IsPlaying = false;
		}

		public static void OnOpened(CoreGame game, CoreGameView gameView, UIChestOpeningView chestOpenView)
		{
			Play(chestOpenView);
		}

		public static void SetBonusChests(CoreGame game, CoreGameView gameView, UIChestOpeningView chestOpenView, int chestIndex, System.Collections.Generic.IEnumerable<LootData.Chest> bonusChests)
		{
			// Ignored when there are no chests, the index is out of range, or in list-only mode,
			// where no item pages exist.
			if (chestOpenView.chests_ == null || bonusChests == null || chestIndex < 0 || chestIndex >= chestOpenView.chests_.Length || chestOpenView.showItemListOnly_)
				return;

			chestOpenView.bonusChests_ = bonusChests.ToArray();

			// Each bonus chest of the same type as the chest at chestIndex lowers that chest's
			// starting count by its rounded drop. Example: start 10 with two matching bonuses of 3
			// each gives 4.
			foreach (var bounsChest in bonusChests)
			{
				if (bounsChest != null && chestOpenView.chests_[chestIndex].IsSameType(bounsChest))
				{
					chestOpenView.originalCounts_[chestIndex] -= bounsChest.dropCount.RoundToLong();
				}
			}

			chestOpenView.itemPages_[chestIndex]?.SetLootStartCount(chestOpenView.originalCounts_[chestIndex]);
		}

		public static void SetBonusChests(CoreGame game, CoreGameView gameView, UIChestOpeningView chestOpenView, System.Collections.Generic.IEnumerable<LootData.Chest> bonusChests)
		{
			// Expects one bonus entry per chest; a null entry means that index has no bonus.
			if (chestOpenView.chests_ == null || bonusChests == null || bonusChests.Count() != chestOpenView.chests_.Count() || chestOpenView.showItemListOnly_)
				return;
				
			chestOpenView.bonusChests_ = bonusChests.ToArray();

			for (int i = 0; i < chestOpenView.bonusChests_.Length; i++)
			{
				var bonusChest = chestOpenView.bonusChests_[i];
				if (bonusChest != null)
				{
					long dropCount = bonusChest.dropCount.RoundToLong();
					// A bonus at index i lowers every same-type chest at indexes 0 to i, matching
					// InitCounts, where an earlier chest's count also excludes later drops of its
					// type. Example: chests [coin, coin] with bonuses [null, coin 2] lower both
					// coin counts by 2.
					for (int j = i; j >= 0; j--)
					{
						if (chestOpenView.chests_[j].IsSameType(bonusChest))
						{
							chestOpenView.originalCounts_[j] -= dropCount;
						}
					}
				}
			}

			for (int n = 0; n < chestOpenView.chests_.Length; n++)
			{
				chestOpenView.itemPages_[n]?.SetLootStartCount(chestOpenView.originalCounts_[n]);
			}
		}

		public static void OnPointerDown(CoreGame game, CoreGameView gameView, UIChestOpeningView chestOpenView, UnityEngine.EventSystems.PointerEventData eventData)
		{
			// A press only speeds up the current page's animation and does not advance the
			// ceremony.
			chestOpenView.CurPage?.SpeedUpAnimation(chestOpenView.pressedAnimSpeed);
		}
		#endregion

		#region private functions
		private static void SetChests(UIChestOpeningView chestOpenView, System.Collections.Generic.IEnumerable<LootData.Chest> chests, string title = null, bool showItemListOnly = false)
		{
			chestOpenView.chests_ = (chests != null) ? chests.ToArray() : null;
			// On a null or empty list it logs and closes, leaving counts and pages unset.
			if (chests == null || chestOpenView.chests_.Length == 0)
			{
				Debug.LogError("[UIChestOpeningView] Empty player data or chests!", chestOpenView);
				chestOpenView.Close();
				return;
			}
			chestOpenView.isItemsInitialized_ = true;
			chestOpenView.title_ = title;

			// Counts are built before pages so ShowItemPage and SetLootStartCount can index
			// originalCounts_ by chest index.
			InitCounts(chestOpenView, chestOpenView.chests_);
			if (!showItemListOnly)
			{
				chestOpenView.itemPages_ = new System.Collections.Generic.List<UIChestOpeningItemPage>(chestOpenView.chests_.Length);
				// A page that can't be made is held as null, so itemPages_ still matches chests_ by
				// index.
				foreach (var chest in chests)
				{
					var page = InstantiateItemPage(chestOpenView, chest.specType);
					if (page != null)
					{
						page.transform.SetParent(chestOpenView.itemsContainer, false);
						page.gameObject.SetActive(false);
						chestOpenView.itemPages_.Add(page);
					}
					else
					{
						Debug.LogError("[UIChestOpeningView] Chest type not supported: " + chest.specType.ToString(), chestOpenView);
						chestOpenView.itemPages_.Add(null);
					}
				}
			}

			// Chests have arrived, so a wait canvas shown meanwhile is hidden here.
			if (chestOpenView.isLoadingScreenLoaded_)
			{
				MetaManager.instance.HidePleaseWaitCanvas("UIChestOpeningView.WaitForServerResponse");
				chestOpenView.isLoadingScreenLoaded_ = false;
			}
		}

		private static void InitCounts(UIChestOpeningView chestOpenView, LootData.Chest[] chests)
		{
			// Rebuilt to exactly one entry per chest, in chest order.
			chestOpenView.originalCounts_.Clear();

			if (chests == null)
				return;

			// Chest i starts at owned count minus its own drop, and minus the drops of any later
			// chests of the same type. Example: 100 coins owned and chests [coin 10, coin 5] give
			// 85 and 95, since 85 + 10 = 95 and 95 + 5 = 100.
			for(int i = 0; i < chests.Length; ++i)
            {
				long dropCount = chests[i].dropCount.RoundToLong();
				for (int j = i - 1; j >= 0; --j)
				{
					if (chests[j].IsSameType(chests[i]))
					{
						chestOpenView.originalCounts_[j] -= dropCount;
					}
				}

				long ownCount = chests[i].GetPlayerOwnCount(chestOpenView.Game) - dropCount;
				chestOpenView.originalCounts_.Add(ownCount);
            }
		}

		private static UIChestOpeningItemPage InstantiateItemPage(UIChestOpeningView chestOpenView, SpecType specType)
		{
			UIChestOpeningItemPage result = null;
			// Reuse comes first: the first cached page that supports the type is taken out of the
			// cache and returned.
			if (chestOpenView.cacheItemPages_ != null)
			{
				for (int i = 0; i < chestOpenView.cacheItemPages_.Count && result == null; ++i)
				{
					if (chestOpenView.cacheItemPages_[i] != null && chestOpenView.cacheItemPages_[i].IsSpecTypeSupported(specType))
					{
						UIChestOpeningItemPage page = chestOpenView.cacheItemPages_[i];
						chestOpenView.cacheItemPages_.RemoveAt(i);
						result = page;
						break;
					}
				}
			}

			if (result == null)
			{
				// Prefab entries are tried in order and the first match wins. An event token with
				// no entry of its own falls back to an EVENT_ITEM page.
				var specTypeLogic = specType;
				foreach (var pagePrefabData in chestOpenView.pagePrefabs)
				{
					if (result != null)
						break;

					int pageIndex = pagePrefabData.specTypes.IndexOf(specType);
					if (pageIndex < 0 && specType.IsEventToken())
					{
						specTypeLogic = SpecType.EVENT_ITEM;
						pageIndex = pagePrefabData.specTypes.IndexOf(specTypeLogic);
					}

					if (pageIndex >= 0)
					{
						result = UIChestOpeningItemPage.Instantiate(pagePrefabData.pagePrefab);
						// The entry's whole type list is stored on the new page, not only the
						// requested type.
						result.SupportedSpecTypes = pagePrefabData.specTypes;
						break;
					}
				}
			}

			return result;
		}

		private static void Play(UIChestOpeningView chestOpenView)
		{
			// Starts only while the overlay is open, and restarts the ceremony if one is already
			// running.
			if (chestOpenView.openState == UIOverlay.OpenState.Open)
			{
				if (chestOpenView.ceremonyCoroutine_ != null)
				{
					chestOpenView.StopCoroutine(chestOpenView.ceremonyCoroutine_);
					chestOpenView.ceremonyCoroutine_ = null;
				}

				chestOpenView.ceremonyCoroutine_ = chestOpenView.StartCoroutine(PlayCeremony(chestOpenView));
			}
		}

		private static IEnumerator PlayCeremony(UIChestOpeningView chestOpenView)
		{
			chestOpenView.IsPlaying = true;

			chestOpenView.itemTitleText?.SetText(string.Empty);
			while (!chestOpenView.isInitialized_)
			{
				yield return null;
			}

			// The first click triggers the opening animation, then a fixed half-second wait, then
			// a wait for the page animation to finish.
			if (chestOpenView.anchorIntroPage != null && chestOpenView.anchorIntroPage.hasChild)
			{
				chestOpenView.CurPage = chestOpenView.anchorIntroPage.GetChild<UIChestOpeningPage>();
				chestOpenView.anchorIntroPage.gameObject.SetActive(true);
				chestOpenView.remainingCountPanel.HideInstant();
				yield return WaitForButtonClick(chestOpenView);

				chestOpenView.CurPage.anim.SetTrigger("ChestOpen");
				yield return new WaitForSeconds(0.5f);

				chestOpenView.CurPage.anim.SetBool("IsReadyToOpen", true);
				yield return chestOpenView.CurPage.WaitForAnimation();
			}

			if (!chestOpenView.showItemListOnly_)
			{
				if (!string.IsNullOrEmpty(chestOpenView.title_))
                {
					chestOpenView.itemTitleText?.SetText(chestOpenView.title_);
				}

				int lastChestIndex = chestOpenView.chests_.Length - 1;
				// Each chest shows its page, plays a quick or normal sound, waits for the
				// animation, shows the remaining count, waits for a click, then hides the page.
				for (chestOpenView.CurChestIndex = 0; chestOpenView.CurChestIndex <= lastChestIndex; chestOpenView.CurChestIndex++)
				{
					chestOpenView.remainingCountPanel.SetDisplay(false);
					var page = ShowItemPage(chestOpenView, chestOpenView.CurChestIndex);
					chestOpenView.CurPage = page;

					if (chestOpenView.chests_.Length > 1)
						AudioTrigger.PlaySound("SFX_RewardGain_Quick");
					else
						AudioTrigger.PlaySound("SFX_RewardGain");
					if (page != null)
						yield return page.WaitForAnimation();

					if (chestOpenView.chests_.Length > 1)
					{
						chestOpenView.remainingCountPanel.SetDisplay(true);
						// Example: with 3 chests, index 0 shows 2 remaining.
						int remainingCount = lastChestIndex - chestOpenView.CurChestIndex;
						chestOpenView.remainItemCountText?.SetValue(remainingCount);
					}

					yield return WaitForButtonClick(chestOpenView);

					// With a single chest, its page stays visible until the overlay closes.
					if (chestOpenView.chests_.Length != 1)
					{
						HideItemPage(chestOpenView, chestOpenView.CurChestIndex);
					}
				}
			}

			// Bonus chests appear only in this summary list, and null bonus entries are skipped.
			if (chestOpenView.showItemListOnly_ || chestOpenView.chests_.Length > 1)
			{
				AudioTrigger.PlaySound("SFX_RewardGain");
				foreach (var chest in chestOpenView.chests_)
				{
					chestOpenView.listPool.Get<UIChest>().Initialize(chestOpenView.Game, chestOpenView.GameView, chest);
				}

				if (chestOpenView.bonusChests_ != null)
				{
					foreach (var chest in chestOpenView.bonusChests_)
					{
						if (chest != null)
						{
							chestOpenView.listPool.Get<UIChest>().Initialize(chestOpenView.Game, chestOpenView.GameView, chest);
						}
					}
				}

				chestOpenView.remainingCountPanel.SetDisplay(false);

				chestOpenView.itemListPage.gameObject.SetActive(true);
				chestOpenView.CurPage = chestOpenView.itemListPage;
				// The Display triggers start one frame after the list page is activated and are
				// staggered by itemListGapTime.
				yield return null;

				foreach(var anim in chestOpenView.listPool.GetActiveObjects<Animator>())
				{
					anim?.SetTrigger("Display");
					yield return new WaitForSeconds(chestOpenView.itemListGapTime);
				}

				yield return WaitForButtonClick(chestOpenView);
			}

			chestOpenView.itemListPage.gameObject.SetActive(false);
			chestOpenView.IsPlaying = false;
			yield return null;

			chestOpenView.Close();
		}

		private static IEnumerator WaitForButtonClick(UIChestOpeningView chestOpenView)
		{
			while (true)
			{
				// The frame check stops a single click from ending two waits in the same frame.
				// Only the left mouse button counts.
				if (chestOpenView.isInteractable_ && Time.frameCount != chestOpenView.lastButtonClick_ && Input.GetMouseButtonDown(0))
				{
					chestOpenView.lastButtonClick_ = Time.frameCount;
					break;
				}

				yield return null;
			}
		}

		private static void HideItemPage(UIChestOpeningView chestOpenView, int chestIndex)
		{
			// Missing pages are skipped quietly.
			if (chestOpenView.itemPages_ == null || chestIndex >= chestOpenView.itemPages_.Count)
				return;

			// The page stays in itemPages_ so OnUnload can move it to the cache.
			chestOpenView.itemPages_[chestIndex]?.Unload();
			chestOpenView.itemPages_[chestIndex]?.gameObject.SetActive(false);
		}

		private static UIChestOpeningItemPage ShowItemPage(UIChestOpeningView chestOpenView, int chestIndex)
		{
			// Returns null for a missing page; PlayCeremony then skips the animation wait but
			// still waits for a click.
			if (chestOpenView.chests_ == null || chestOpenView.itemPages_ == null || chestIndex >= chestOpenView.chests_.Length)
				return null;

			var page = chestOpenView.itemPages_[chestIndex];
			if (page == null)
				return null;
			page.gameObject.SetActive(true);

			var chest = chestOpenView.chests_[chestIndex];
			page.Initialize(chestOpenView.Game, chestOpenView.GameView, chest, chestOpenView.originalCounts_[chestIndex]);
			return page;
		}
		#endregion
	}
}
