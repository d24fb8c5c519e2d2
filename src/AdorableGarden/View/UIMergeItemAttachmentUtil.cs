/*
 * Keeps a static catalogue of merge-item attachments and looks them up by attachment type or by
 * item status. Initialize must run first: it builds the list of eight entries, with six taken from
 * the shared bundle and the two lock entries from prefabs supplied by the event's controller, then
 * rebuilds both lookup maps from that list. Until then every getter returns null. Calling
 * Initialize again for another event replaces the list and both maps. Entries are plain data, and
 * loading the prefab is left to the caller.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
	internal class UIMergeItemAttachmentUtil
	{
		public static string BUNDLE_SHARED = "event/merge/shared/prefabs";
		public static string OBJDATA_VFX_ACTIVE = "ActiveVfx";
		/// <summary>
		/// Counts the enum's declared names, so two names that share a value are each counted.
		/// </summary>
		public static int ATTACHMENT_COUNT = System.Enum.GetNames(typeof(MergeItemAttachmentType)).Length;
		
		/// <summary>
		/// Source list for both maps, replaced whole on each Initialize call.
		/// </summary>
		private static List<UIMergeItemAttachmentData> allAttachments;

		/// <summary>
		/// Holds only entries whose status is not Default; with the current list that is Bubble,
		/// LockedVisible and Locked, so FinalTierMax is reachable by type but not by status.
		/// </summary>
		private static Dictionary<MergeItemStatus, UIMergeItemAttachmentData> dictStatusesMap;
		private static Dictionary<MergeItemAttachmentType, UIMergeItemAttachmentData> dictTypesMap;

		public static void Initialize(MergeEventDef eventDef)
		{
			// Lock prefabs differ per event type, so the event's controller must exist before
			// anything is built.
			var eventController = Miraren.AdorableGarden.AI.MergeEventController.GetMergeEventController(eventDef.eventType);
			if (eventController == null)
			{
				throw new UnityEngine.UnityException("[UIMergeItemAttachmentUtil].There is no event controller for: " + eventDef.eventType.ToString());
			}
			var locked = eventController.GetLockedCellAsset();
			var lockedVisible = eventController.GetLockedVisibleCellAsset();
			
			allAttachments = new List<UIMergeItemAttachmentData>{
				Create(BUNDLE_SHARED, MergeItemAttachmentType.FinalTierStar, "UIMergeItem_Icon_FinalTierStar"),
				Create(BUNDLE_SHARED, MergeItemAttachmentType.FinalTierMax, "UIMergeItem_Icon_FinalTierMax", MergeItemStatus.Default, "IsHighlightClaim"),
				Create(BUNDLE_SHARED, MergeItemAttachmentType.Generator, "UIMergeItem_Icon_Generator"),
				Create(BUNDLE_SHARED, MergeItemAttachmentType.CdTimer, "UIMergeItem_Icon_Timer"),
				Create(BUNDLE_SHARED, MergeItemAttachmentType.Evolve, "UIMergeItem_Icon_Evolve"),
				Create(BUNDLE_SHARED, MergeItemAttachmentType.Bubble, "UIMergeItem_Icon_Bubble", MergeItemStatus.Bubble, "IsBubble"),
				
				Create(lockedVisible.prefabBundleName, MergeItemAttachmentType.LockVisible, lockedVisible.prefabAssetName, MergeItemStatus.LockedVisible),
				Create(locked.prefabBundleName, MergeItemAttachmentType.Lock, locked.prefabAssetName, MergeItemStatus.Locked)
			};
			
			// Both maps are cleared here because InitDictionaries builds a map only while it is
			// null; without this, a second Initialize would keep the maps from the previous event.
			dictStatusesMap = null;
			dictTypesMap = null;
			InitDictionaries();
		}
		
		/// <summary>
		/// Each map is built only while it is null. Initialize resets both first, so they hold the
		/// entries from the latest call.
		/// </summary>
		private static void InitDictionaries()
		{
			if (dictStatusesMap == null)
			{
				dictStatusesMap = new Dictionary<MergeItemStatus, UIMergeItemAttachmentData>();
				foreach (UIMergeItemAttachmentData item in allAttachments)
				{
					if (item.RelatedStatus != MergeItemStatus.Default)
					{
						// Dictionary.Add throws on a repeated key, so no two entries in the list
						// may share a non-Default status.
						dictStatusesMap.Add(item.RelatedStatus, item);
					}
				}
			}
			if (dictTypesMap == null)
			{
				dictTypesMap = new Dictionary<MergeItemAttachmentType, UIMergeItemAttachmentData>();
				foreach (UIMergeItemAttachmentData item in allAttachments)
				{
					// Likewise every entry needs a distinct type, or Add throws.
					dictTypesMap.Add(item.Type, item);
				}
			}
		}
		
		/// <summary>
		/// Default status means the attachment is not tied to a status and stays out of the status
		/// map. A null flag means no animator flag is linked. The prefab is set to load
		/// asynchronously from the given bundle.
		/// </summary>
		public static UIMergeItemAttachmentData Create(string assetBundle, MergeItemAttachmentType type, string prefabName, MergeItemStatus relatedStatus = MergeItemStatus.Default, string relatedAnimFlag = null)
		{
			var data = new UIMergeItemAttachmentData();
			data.Type = type;
			data.Prefab = new SkyAssetPrefab(AssetLoadType.AssetBundleAsync, assetBundle, prefabName);
			data.RelatedStatus = relatedStatus;
			data.RelatedAnimatorFlag = relatedAnimFlag;
			return data;
		}

		public static UIMergeItemAttachmentData GetByType(MergeItemAttachmentType type)
		{
			// Returns null both before Initialize and for a type with no entry.
			if (dictTypesMap == null) { return null; }
			if (dictTypesMap.ContainsKey(type) == false) { return null;	}
			return dictTypesMap[type];
		}
		
		public static UIMergeItemAttachmentData GetByStatus(MergeItemStatus type)
		{
			if (dictStatusesMap == null) { return null; }
			if (dictStatusesMap.ContainsKey(type) == false) { return null; }
			return dictStatusesMap[type];
		}

		/// <summary>
		/// Returns the live map, not a copy, so changes a caller makes show up in GetByStatus.
		/// Before Initialize it returns null.
		/// </summary>
		public static Dictionary<MergeItemStatus, UIMergeItemAttachmentData> GetAllStatusAttachments()
		{
			if (dictStatusesMap == null)
			{
				return null;
			}
			return dictStatusesMap;
		}
	}
}
