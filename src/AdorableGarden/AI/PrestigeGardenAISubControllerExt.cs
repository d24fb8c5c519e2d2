using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Audio;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class PrestigeGardenAISubControllerExt
    {
        /// <summary>
        /// Each tick only decides whether the cached-reward ceremony should start.
        /// </summary>
        public static void OnUpdate(this PrestigeGardenAISubController subController, LogicContext context, float deltaTime)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            OnUpdate_CheckIfStartPrestigeCeremony(subController, gContext);
        }

        /// <summary>
        /// Throws before any stat is touched if either the requirement or the cost is not met.
        /// </summary>
        public static void Prestige(this PrestigeGardenAISubController subController, LogicContext context)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            // Check prestige requirement
            LootChest prestigeReq = gContext.Game.GetPretigeRequirement();
            if (!gContext.Game.IsHaveEnough(prestigeReq))
            {
                throw new UnityException(string.Format("[{0}].{1} {2}", nameof(PrestigeGardenAISubControllerExt), nameof(Prestige), "Insufficient Req: " + prestigeReq));
            }
            // Check Prestige Cost
            LootChest prestigeCost = gContext.Game.GetPrestigeCost();
            if (!gContext.Game.IsHaveEnough(prestigeCost))
            {
                throw new UnityException(string.Format("[{0}].{1} {2}", nameof(PrestigeGardenAISubControllerExt), nameof(Prestige), "Insufficient Cost: " + prestigeCost));
            }

            PlayerStatsManager playerStats = gContext.game.playerStatsManager;

            // Prestige
            int chapterNum = playerStats.GetPlayerStat<int>(PlayerStat.ChapterNum, 0);
            int subChapterNum = playerStats.GetPlayerStat<int>(PlayerStat.SubchapterNum, 0);

            // Data Migration: only cache the rewards when the story update is off or we are past the very first sub chapter
            bool shouldMigrate_Ch01_to_Ch02 = !ConfigUtilExt.IsMay2025_Story() || (chapterNum > 0 || (chapterNum == 0 && subChapterNum > 0));
            // Rewards are read before the chapter stats advance below.
            LootChest[] newPrestigeRewards = gContext.Game.GetPrestigeRewards();
            if (shouldMigrate_Ch01_to_Ch02)
            {
                // Make note of this, during the ceremony our Target Has changed, but since we are still playing out the animation and playing out loot rewards. Save the ceremony rewards in this cache, and make the call do the ceremony
                gContext.Game.SetPrestigeRewardCache(newPrestigeRewards);
            }

            int oldChap = chapterNum;
            int oldSubChap = subChapterNum;
            subChapterNum += 1;

            ChapterTemplate chapTemp = ChapterTemplate.GetChapterByIndex(chapterNum);
            bool isNewChapter = false;
            // Rollover: in a chapter of 3 sub-chapters, sub 2 becomes 3, which is >= 3. The player
            // moves to the next chapter at sub 0 with isNewChapter true.
            if (subChapterNum >= chapTemp.GetNumSubChaps())
            {
                chapterNum += 1;
                subChapterNum = 0;
                isNewChapter = true;
            }

            context.game.SetPlayerStat<int>(PlayerStat.ChapterNum, chapterNum);
            context.game.SetPlayerStat<int>(PlayerStat.SubchapterNum, subChapterNum);

            // Logged after both stats are stored, carrying the old and the new position.
            SkyAnalyticsSubManager.LogGardenPrestige(oldChap, oldSubChap, chapterNum, subChapterNum);

            // Per-prestige snapshot for analytics.
            var rarityCounts = ComputeSkinsUnlockedByRarity(gContext.Game);
            SkyAnalyticsSubManager.LogCustomEvent("PrestigeSnapshot",
                new KeyValuePair<string, object>("prestigeCount", ComputePrestigeCount(oldChap, oldSubChap)),
                new KeyValuePair<string, object>("oldChapter", oldChap),
                new KeyValuePair<string, object>("oldSubChapter", oldSubChap),
                new KeyValuePair<string, object>("gemsBalance", (double)gContext.Game.GetResourceCount(SpecType.MAIN_PLAYER_GEMS)),
                new KeyValuePair<string, object>("skinsUnlocked", ComputeSkinsUnlocked(gContext.Game)),
                new KeyValuePair<string, object>("skinsCommon", rarityCounts[GearRarity.COMMON]),
                new KeyValuePair<string, object>("skinsRare", rarityCounts[GearRarity.RARE]),
                new KeyValuePair<string, object>("skinsEpic", rarityCounts[GearRarity.EPIC]),
                new KeyValuePair<string, object>("skinsLegendary", rarityCounts[GearRarity.LEGENDARY]),
                new KeyValuePair<string, object>("decorsOwned", ComputeDecorsOwned(gContext.Game)),
                new KeyValuePair<string, object>("netRevIAP", playerStats.GetPlayerStat<double>(PlayerStat.NetRevenue_IAP, 0)),
                new KeyValuePair<string, object>("netRevRV", playerStats.GetPlayerStat<double>(PlayerStat.NetRevenue_RV, 0)));

            // This only reloads the scene. The ceremony starts later from OnUpdate, once loading
            // ends and the cache is non-null.
            gContext.View.StartCoroutine(PlayPrestige(gContext, isNewChapter));
        }

        private static IEnumerator PlayPrestige(GardenLogicContext context, bool isNewChapter)
        {
            MetaManager.instance.skySceneManager.LoadingStart(isNewChapter ? "PRESTIGE-MOVE" : "PRESTIGE-RENOVATE");
            yield return null;
            MetaManager.instance.skySceneManager.SetSkyScene(SkyScene.GardenGame, true);
        }

        /// <summary>
        /// Starts the ceremony at most once per cached reward set, and never while loading.
        /// </summary>
        private static void OnUpdate_CheckIfStartPrestigeCeremony(this PrestigeGardenAISubController subController, GardenLogicContext gContext)
        {
            // If we are on Loading Screen, don't do anything for now
            if (MetaManager.instance.skySceneManager.isLoading)
            {
                // Waiting out the loading screen makes the ceremony play in the reloaded garden
                // scene.
                return;
            }

            // Prestige Ceremony will take care of Cache deletion. Always validate that we are reading current rewards from and to Cache
            if (gContext.Game.GetPrestigeRewardCache() == null)
            {
                return;
            }

            // Make sure we aren't already running
            if (subController.CeremonyCoroutine != null)
            {
                // CeremonyCoroutine acts as a lock. It is set below and cleared only at the end of
                // PlayPrestigeCeremony.
                return;
            }

            // Ok, now lets play the local prestige ceremony
            subController.CeremonyCoroutine = gContext.View.StartCoroutine(PlayPrestigeCeremony(subController, gContext));
        }

        private static IEnumerator PlayPrestigeCeremony(PrestigeGardenAISubController subController, GardenLogicContext context)
        {
            // May be null. The view still opens, but no positions are taken and nothing is
            // granted.
            LootChest[] rewards = context.Game.GetPrestigeRewardCache();

            // Instantiate the Ceremony View
            SkyAssetPrefab prefab = new SkyAssetPrefab(AssetLoadType.BUNDLED_RESOURCE, "gardengame/ui/prestige/prefabs", "GardenPrestigeCeremonyView");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            GardenPrestigeCeremonyView ceremonyView = overlaySubView.Create<GardenPrestigeCeremonyView>(prefab);
            ceremonyView.Initialize(context.Game, context.View, rewards);
            overlaySubView.Open(ceremonyView);
            yield return null;

            // Get the world camera of the ceremony canvas
            // Note: If the Canvas is Overlay, this may be Null
            Camera worldCamera = ceremonyView.GetCanvas().worldCamera;
            // Get screen position to fly up towards
            List<Vector3> rewardPosList = null;
            // Positions are read while the ceremony view is still open. Entry i lines up with
            // rewards[i] and feeds the fly-up below.
            if (rewards != null)
            {
                rewardPosList = new List<Vector3>();
                for (int i = 0; i < rewards.Length; i++)
                {
                    UIChestInfo rewardView = ceremonyView.GetRewardView(i);
                    // With no reward view at this index, the ceremony view's own position is used.
                    Vector3 viewChestPos = worldCamera.WorldToScreenPoint(rewardView == null ? ceremonyView.transform.position : rewardView.transform.position);
                    rewardPosList.Add(viewChestPos);
                }
            }

            // Wait for it to be done.
            while (ceremonyView.IsOpen)
            {
                yield return null;
            }

            // Lets do the confetti, and then fly up the loot
            SkyAssetPrefab assetPrefab = new SkyAssetPrefab(AssetLoadType.BUNDLED_RESOURCE, "coregame/vfx/prefabs", "VFX_PrestigeConfetti");
            GameObject confetti = assetPrefab.Instantiate();
            confetti.transform.SetParent(context.View.worldParent, false);

            // Play audio after confetti plays
            AudioUtil.PlaySound("SFX_Prestige");

            // Extra: Fly Loot Up
            if (rewards != null)
            {
                LootGainSubView lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
                for (int index = 0; index < rewards.Length; index++)
                {
                    LootChest loot = rewards[index];
                    // Loot is granted only after the ceremony view closes, one item per cached
                    // reward, each flying up from its matching slot.
                    context.Game.GrantLoot(loot, AnalyticsSource.GardenChapter);
                    lootGainSubView.FlyUpLoot(context.Game, context.View, loot, rewardPosList[index]);
                }
            }

            // Lets clear the Prestige Cache now that we are done
            context.Game.SetPrestigeRewardCache(null);
            // Mark that coroutine is done
            subController.CeremonyCoroutine = null;
        }

        // How many discrete prestiges the player has cleared so far: each completed chapter contributes its
        // full sub-chapter count, plus the sub-chapter index within the current chapter.
        internal static int ComputePrestigeCount(int mainChapter, int subChapter)
        {
            // Example: chapters of 3 and 4 sub-chapters, at (2,1), give 3 + 4 + 1 = 8. A null
            // template adds nothing.
            int count = 0;
            for (int chap = 0; chap < mainChapter; chap++)
            {
                ChapterTemplate ct = ChapterTemplate.GetChapterByIndex(chap);
                if (ct != null) count += ct.GetNumSubChaps();
            }
            return count + subChapter;
        }

        // Count of unlocked outfits.
        private static int ComputeSkinsUnlocked(GardenGame game)
        {
            int count = 0;
            var map = game.outfitManager?.outfits;
            if (map == null) return count;
            foreach (var kv in map)
            {
                // An outfit counts as unlocked when lvl >= 0; null entries are skipped.
                if (kv.Value != null && kv.Value.lvl >= 0) count++;
            }
            return count;
        }

        // Per-rarity breakdown of unlocked outfits. Returns a zeroed-out 4-key dict so every emit gets all
        // four columns regardless of whether the player has any skin of that rarity yet.
        // DEPRECATED rarity is counted as LEGENDARY.
        private static Dictionary<GearRarity, int> ComputeSkinsUnlockedByRarity(GardenGame game)
        {
            var counts = new Dictionary<GearRarity, int>
            {
                { GearRarity.COMMON, 0 },
                { GearRarity.RARE, 0 },
                { GearRarity.EPIC, 0 },
                { GearRarity.LEGENDARY, 0 },
            };
            var map = game.outfitManager?.outfits;
            if (map == null) return counts;
            foreach (var kv in map)
            {
                // lvl >= 0 mirrors ComputeSkinsUnlocked above, so the two breakdowns stay consistent.
                if (kv.Value == null || kv.Value.lvl < 0) continue;
                OutfitTemplate template = OutfitTemplate.GetById(kv.Key);
                if (template == null) continue;
                GearRarity bucket = template.rarity == GearRarity.DEPRECATED ? GearRarity.LEGENDARY : template.rarity;
                // Rarities outside the four keys are dropped rather than added as new columns.
                if (counts.ContainsKey(bucket)) counts[bucket]++;
            }
            return counts;
        }

        // Count of all owned house decor items.
        private static int ComputeDecorsOwned(GardenGame game)
        {
            // Sums a type-to-id-to-count map. {A:{x:2,y:1}, B:{z:3}} gives 6, and null inner maps
            // are skipped.
            int total = 0;
            var typeMap = game.houseManager?.houseDecorOwnedCount;
            if (typeMap == null) return total;
            foreach (var typeKv in typeMap)
            {
                var idMap = typeKv.Value;
                if (idMap == null) continue;
                foreach (var idKv in idMap)
                {
                    total += idKv.Value;
                }
            }
            return total;
        }
    }
}
