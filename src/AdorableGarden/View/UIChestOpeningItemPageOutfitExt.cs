/*
 * Drives the outfit item page shown during chest opening. OnInitialize fills the chest, outfit and
 * level views, then starts a coroutine that animates the outfit's shard count from its value
 * before the drop up to its current value. IsAnimPlaying stays true from initialization until the
 * coroutine finishes. IsCanGoToNextAnimation returns true whatever that flag holds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIChestOpeningItemPageOutfitExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIChestOpeningItemPageOutfit itemPage)
        {
            itemPage.IsAnimPlaying = true;
            itemPage.chestInfo.Initialize(game, gameView, itemPage.Chest);
            itemPage.outfitInfo.Initialize(game, gameView, itemPage.Chest.dropType);
            itemPage.levelInfo.Initialize(game, gameView, itemPage.Chest.dropType);
            itemPage.StartCoroutine(PlayOpenAnim(game, gameView, itemPage));
        }

        public static bool IsCanGoToNextAnimation(BaseGame game, BaseGameView gameView, UIChestOpeningItemPageOutfit itemPage)
        {
            return true;
        }

        public static void OnScreenButtonClick(BaseGame game, BaseGameView gameView, UIChestOpeningItemPageOutfit itemPage)
        {
            
        }

        private static IEnumerator PlayOpenAnim(BaseGame game, BaseGameView gameView, UIChestOpeningItemPageOutfit itemPage)
        {
            itemPage.IsAnimPlaying = true;

            string outfitId = itemPage.Chest.dropType;
            int lvl = game.outfitManager.GetLvl(outfitId);

            int shardEnd = game.outfitManager.GetShardCount(outfitId);
            // The start is the current count minus the rounded drop count: with 12 shards now and
            // a drop of 5, the level view first shows 7.
            int shardStart = shardEnd - IdleNumUtil.RoundToInt(itemPage.Chest.dropCount);
            UIOutfitInfoLevelExt.SetLvlAndShardCount(game, gameView, itemPage.levelInfo, lvl, shardStart);

            yield return new WaitForSeconds(0.5f);

            float duration = 0.5f;
            float elapsedTime = 0f;
            // After a half-second pause, this interpolates over half a second of scaled frame
            // time. The loop can exit before the fraction reaches 1, so the final count is set
            // explicitly afterwards.
            while (elapsedTime < duration)
            {
                float value = Mathf.Lerp(shardStart, shardEnd, elapsedTime / duration);
                UIOutfitInfoLevelExt.SetLvlAndShardCount(game, gameView, itemPage.levelInfo, lvl, value);

                yield return null;
                elapsedTime += Time.deltaTime;
            }

            UIOutfitInfoLevelExt.SetLvlAndShardCount(game, gameView, itemPage.levelInfo, lvl, shardEnd);

            itemPage.IsAnimPlaying = false;
            yield break;
        }
    }
}
