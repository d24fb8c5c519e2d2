/*
 * Launches a burst of loot icons from a screen point to a receiver. Each send caps the icon count,
 * converts positions with the camera of the target canvas and takes icons from the sender's pool.
 * It starts one coroutine per icon that keeps retargeting it on the receiver, reports arrival and
 * returns the icon to the pool. A collect effect and a sound for the loot type play once per send.
 */
using System.Collections;
using Miraren.Audio;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Miraren.AdorableGarden.View
{
    public static class LootFlyUpSenderExt {
        /// <summary>
        /// Sound names passed to AudioUtil.PlaySound by PlayAudio.
        /// </summary>
        private static readonly string SFX_CollectGems = "SFX_CollectGems";
        private static readonly string SFX_CollectGold = "SFX_CollectGold";
        private static readonly string SFX_CollectCash = "SFX_CollectCash";
        private static readonly string SFX_HeartLevelUp = "SFX_HeartLevelUp";

        public static void SendLoot(this LootFlyUpSender sender, SpecType specType, Vector2 fromScreenPos,
            LootFlyUpReceiver receiver, Transform parent) {
            // Without a count, the sender's maxSpriteCount is used, so the full burst is sent.
            SendLoot(sender, specType, new IdleNum(sender.maxSpriteCount), fromScreenPos, receiver, parent);
        }

        public static void SendLoot(this LootFlyUpSender sender, SpecType specType, IdleNum dropCount, Vector2 fromScreenPos,
            LootFlyUpReceiver receiver, Transform parent) {

            if (receiver == null) return;

            var spriteCount = sender.maxSpriteCount;
            // The icon count is dropCount truncated and capped: with maxSpriteCount 10, a count of
            // 3.7 sends 3 icons and 250 sends 10. Below 1 no icons fly, but the collect effect and
            // sound below still play.
            if ((double)dropCount < sender.maxSpriteCount) {
                spriteCount = (int)(double)dropCount;
            }
            // A given parent puts the icons on that parent's canvas, so its camera does the
            // screen-to-world conversion; otherwise the sender's own canvas is used.
            var canvas = parent == null ? sender.GetCanvas().worldCamera : parent.GetCanvas().worldCamera;
            var fromWorldPos = (Vector2)canvas.ScreenToWorldPoint(fromScreenPos);
            for (int i = 0; i < spriteCount; ++i) {
                var spriteAsset = SpecTypeExt.GetSpriteAsset(specType);
                var toWorldPos = canvas.ScreenToWorldPoint(receiver?.GetScreenPos() ?? Vector2.zero);
                // Speed and acceleration are drawn per icon, so icons in one burst take different
                // paths.
                var startSpeed = Random.Range(sender.startSpeedMin, sender.startSpeedMax);
                var curAccel = Random.Range(sender.accelMin, sender.accelMax);
                var flyUpIcon = sender.lootSpritePool.Get<LootFlyUpIcon>();
                if (parent != null) {
                    flyUpIcon.transform.SetParent(parent, false);
                }
                flyUpIcon.Initialize(spriteAsset, fromWorldPos, toWorldPos, startSpeed, sender.speedMax, sender.distToAccelPower, curAccel);
                sender.StartCoroutine(WaitForFlyingDone(sender, receiver, canvas, flyUpIcon, parent));
            }

            var vfxCollectObj = MetaManager.instance.view.GetSubView<LootGainSubView>().vfxLootCollectPool.Get();
            if (parent != null) {
                vfxCollectObj.transform.SetParent(parent, false);
            }
            vfxCollectObj.transform.position = fromWorldPos;
            
            PlayAudio(specType);
        }

        public static void SendLootByChest(this LootFlyUpSender sender, BaseGame game, BaseGameView gameView, LootChest chest, 
            Vector2 fromScreenPos, LootFlyUpReceiver receiver, Transform parent) {

            if (receiver == null || chest == null) return;
            
            var spriteCount = sender.maxSpriteCount;
            // Same capping as SendLoot, using the chest's drop count.
            if ((double)chest.dropCount < sender.maxSpriteCount) {
                spriteCount = (int)(double)chest.dropCount;
            }
            var canvas = parent == null ? sender.GetCanvas().worldCamera : parent.GetCanvas().worldCamera;
            var fromWorldPos = (Vector2)canvas.ScreenToWorldPoint(fromScreenPos);
            for (int i = 0; i < spriteCount; ++i) {
                var toWorldPos = canvas.ScreenToWorldPoint(receiver?.GetScreenPos() ?? Vector2.zero);
                var startSpeed = Random.Range(sender.startSpeedMin, sender.startSpeedMax);
                var curAccel = Random.Range(sender.accelMin, sender.accelMax);
                var flyUpIcon = sender.lootSpritePool.Get<LootFlyUpIcon>();
                if (parent != null) {
                    flyUpIcon.transform.SetParent(parent, false);
                }
                flyUpIcon.InitializeByChest(game, gameView, chest, fromWorldPos, toWorldPos, startSpeed, sender.speedMax, sender.distToAccelPower, curAccel);
                sender.StartCoroutine(WaitForFlyingDone(sender, receiver, canvas, flyUpIcon, parent));
            }

            var vfxCollectObj = MetaManager.instance.view.GetSubView<LootGainSubView>().vfxLootCollectPool.Get();
            if (parent != null) {
                vfxCollectObj.transform.SetParent(parent, false);
            }
            vfxCollectObj.transform.position = fromWorldPos;
            
            PlayAudio(chest.specType);
        }

        private static IEnumerator WaitForFlyingDone(LootFlyUpSender sender, LootFlyUpReceiver receiver, Camera camera, 
            LootFlyUpIcon icon, Transform parent) {

            // The receiver is notified once per icon at launch and once per icon on arrival, and
            // its own time check thins out the arrival effects.
            receiver?.OnLootSendStart(sender, parent);
            while (icon?.IsFlying ?? false) {
                if (receiver != null) {
                    // Retargeting every frame keeps the icon heading for the receiver's current
                    // screen position if the receiver moves during flight.
                    icon.SetTargetPos(camera.ScreenToWorldPoint(receiver.GetScreenPos()));
                }
                yield return null;
            }
            receiver?.OnLootReceived(sender, parent);
            yield return null;
            if (icon != null) {
                sender.lootSpritePool.Release(icon);
            }

            yield break;
        }


        private static void PlayAudio(SpecType specType) {
            switch (specType) {
                case SpecType.CurrencyGems:
                    AudioUtil.PlaySound(SFX_CollectGems);
                    break;
                case SpecType.Gold:
                case SpecType.GoldSeedPack:
                    AudioUtil.PlaySound(SFX_CollectGold);
                    break;
                case SpecType.CurrencyCash:
                    AudioUtil.PlaySound(SFX_CollectCash);
                    break;
                case SpecType.PlayerLovePoints:
                    AudioUtil.PlaySound(SFX_HeartLevelUp);
                    break;
                case SpecType.RepToken:
                    break;
            }

            // Checked apart from the switch, so a type that matches a case and one of these checks
            // triggers two sounds; RepToken and unlisted types otherwise play nothing.
            if (specType.IsFestivalResource() || specType.IsMergeCurrency()) {
                AudioUtil.PlaySound(SFX_CollectCash);
            }
        }
    }
}
