/*
 * Plain record describing one attachment: its type, prefab to load, linked item status and
 * animator flag.
 */
using System;
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
	public class UIMergeItemAttachmentData
	{
		public MergeItemAttachmentType Type;
		public SkyAssetPrefab Prefab;
		public MergeItemStatus RelatedStatus;
		public string RelatedAnimatorFlag;
	}
}
