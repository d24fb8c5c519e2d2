/*
 * Static helpers for the merge views. They open the item info overlay, reusing one that is already
 * open, and open the event-type-specific store overlay. The class also holds shared constants and
 * audio clip names. Those names are built on first request and kept in private static fields, so
 * later calls return the cached strings.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class ViewMergeUtil
    {
        // Const value.
        public const float ITEM_FLY_DURATION = 0.4f;

        // Modules.
        public static UIMergeItemInfoView OpenInfoView(HouseGame game, HouseGameView gameView, string itemTemplateId)
        {
            // An unknown template id returns null and opens nothing.
            MBItemTemplate itemTemplate = MBItemTemplate.GetById(itemTemplateId);
            if (itemTemplate == null)
            {
                return null;
            }

            SkyAssetPrefab itemInfoPrefab = new SkyAssetPrefab(AssetLoadType.DLC, "event/merge/shared/prefabs", "UIMergeItemInfoOverlay");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // An info overlay that is already open is reused. A new one is created only when none
            // is open, and either way it is re-initialized and opened.
            UIMergeItemInfoView itemInfoView = overlaySubView.GetOpenedOverlay<UIMergeItemInfoView>();
            if (itemInfoView == null)
            {
                itemInfoView = overlaySubView.Create<UIMergeItemInfoView>(itemInfoPrefab);
            }
            itemInfoView.Initialize(game, gameView, itemTemplate);
            overlaySubView.Open(itemInfoView);

            return itemInfoView;
        }

        public static UIMergeEventStoreView OpenStoreView(HouseGame game, HouseGameView gameView, string eventId, bool isLastChance)
        {
            MergeEventDef mergeEventDef = MergeEventDef.GetById(eventId);
            if (mergeEventDef == null)
            {
                SkyDebug.LogError($"[{nameof(ViewMergeUtil)}].{nameof(OpenStoreView)}: No {nameof(MergeEventDef)} found for event ID [{eventId}]");
                return null;
            }

            // The store view prefab comes from the controller for the event's type.
            SkyAssetPrefab itemInfoPrefab = MergeEventController.GetMergeEventController(mergeEventDef.eventType).GetStoreViewPrefab();
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            UIMergeEventStoreView eventStoreView = overlaySubView.Create<UIMergeEventStoreView>(itemInfoPrefab);
            eventStoreView.Initialize(game, gameView, eventId, isLastChance);
            overlaySubView.Open(eventStoreView);
            return eventStoreView;
        }

        /// <summary>
        /// The index is clamped to 0..9 and mapped to a one-based, two-digit name. For example, 0
        /// gives SFX_Merge_01, 4 gives SFX_Merge_05, 15 clamps to 9 and gives SFX_Merge_10, and -3
        /// clamps to 0 and gives SFX_Merge_01. Each slot is built once and then cached.
        /// </summary>
        public static string GetAudioMergeName(int resultItemIndex)
        {
            int maxLevel = 10;
            // Clamp level between index corresponding to 1st Tier (0) and maximum available merge audio.
            int level = Mathf.Clamp(resultItemIndex, 0, maxLevel - 1);
            if (SFX_MergeNames == null)
            {
                SFX_MergeNames = new string[maxLevel];
            }
            if (SFX_MergeNames[level] == null)
            {
                // The "00" format pads the level to two digits, so level 0 becomes 01.
                SFX_MergeNames[level] = "SFX_Merge_" + (level + 1).ToString("00");
            }

            return SFX_MergeNames[level];
        }

        // Context
        public const string CONTEXT_CHARGES_DEPLETED = "ChargesDepleted";

        // Animation.
        public readonly static int ANIM_IS_HINT = Animator.StringToHash("IsHint");

        // Etc.
        public const float MERGE_HINT_WAIT_SEC = 2.0f;

        /// <summary>
        /// This cache is null until the first GetAudioMergeName call, then holds one slot per
        /// clamped level.
        /// </summary>
        private static string[] SFX_MergeNames;

        /// <summary>
        /// These backing fields stay null until their matching property is first read.
        /// </summary>
        private static string SFX_MergeSpawn;
        private static string SFX_MergeBubbleSpawn;
        private static string SFX_MergeBubbleBreak;
        private static string SFX_MergeChestUnlock;
        private static string SFX_MergeFinalTier;
        private static string SFX_MergeOrderCompletePartial;
        private static string SFX_MergeOrderComplete;
        private static string SFX_MergeOrderSubmit;
        private static string SFX_MergeSpawnerBreak;
        private static string SFX_MergeTileBreak;
        private static string SFX_MergeWarning;

        /// <summary>
        /// Each property assigns its backing field through ??= on first access and returns the same
        /// string afterwards.
        /// </summary>
        public static string Audio_MergeSpawn => SFX_MergeSpawn ??= "SFX_Merge_Spawn";
        public static string Audio_BubbleSpawn => SFX_MergeBubbleSpawn ??= "SFX_Merge_BubbleSpawn";
        public static string Audio_BubbleBreak => SFX_MergeBubbleBreak ??= "SFX_Merge_BubbleBreak";
        public static string Audio_MergeChestUnlock => SFX_MergeChestUnlock ??= "SFX_Merge_ChestUnlock";
        public static string Audio_MergeFinalTier => SFX_MergeFinalTier ??= "SFX_Merge_FinalTier";
        public static string Audio_MergeOrderCompletePartial => SFX_MergeOrderCompletePartial ??= "SFX_Merge_OrderCompletePartial";
        public static string Audio_MergeOrderComplete => SFX_MergeOrderComplete ??= "SFX_Merge_OrderComplete";
        public static string Audio_MergeOrderSubmit => SFX_MergeOrderSubmit ??= "SFX_Merge_OrderSubmit";
        public static string Audio_MergeSpawnerBreak => SFX_MergeSpawnerBreak ??= "SFX_Merge_SpawnerBreak";
        public static string Audio_MergeTileBreak => SFX_MergeTileBreak ??= "SFX_Merge_TileBreak";
        public static string Audio_MergeWarning => SFX_MergeWarning ??= "SFX_Merge_Warning";
    }
}
