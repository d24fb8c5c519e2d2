/*
 * Drives the visual lifecycle of an attachment shown on a merge board item. On creation it can
 * spawn a VFX and play a tween. On removal it moves the attachment onto the board so it outlives
 * its item, then a coroutine on the board plays a VFX and a tween and destroys the object once the
 * tween ends. Both tween and VFX settings come from fields on the attachment view. Each new tween
 * kills the previous one stored on the view, so only one runs at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
	internal class UIMergeItemAttachmentViewExt
	{
		public static void OnInitialize(UIMergeItemAttachmentView attachView, UIMergeBoardItemView itemView, bool isGameStart)
		{
			// Attachments present when the game starts appear without spawn VFX or tween.
			if (isGameStart)
			{
				return;
			}
			
			if (attachView.SpawnVFX.IsSet())
			{
				InstantiateVFX(attachView.SpawnVFX, attachView, itemView);
			}
			
			PlayTween(attachView.tweenOnInit, attachView);
			
		}
		public static void OnDestroyRequested(UIMergeItemAttachmentView attachView, UIMergeBoardItemView itemView, bool isItemDestroying)
		{
			// A coroutine cannot run on an inactive object, so when the board is hidden the
			// attachment is destroyed at once with no animation.
			if (itemView.BoardView.gameObject.activeInHierarchy == false)
			{
				//too late to play animation, just destroy
				UnityEngine.GameObject.Destroy(attachView.gameObject);
				return;
			}
			//already Destroying. Fix of UIMergeItemView's bug:
			//OnDestroy(). Instantiate(DestroyVFX);
			//and in panel destroy(item):
			//	item.Unload(); item.OnDestroy();
			//Looks like twice OnDestroy and VFX instantiation of UIMergeItemView.
			if (attachView.transform.parent == itemView.BoardView.transform) { return; }
			// Reparenting keeps the attachment alive when the item object is destroyed, so the
			// animation can finish.
			attachView.transform.SetParent(itemView.BoardView.transform);
			
			// The coroutine runs on the board rather than the item, since the item may be
			// destroyed before it ends.
			itemView.BoardView.StartCoroutine(DestoryingAnimation(attachView, itemView));
		}

		private static IEnumerator DestoryingAnimation(UIMergeItemAttachmentView attachView, UIMergeBoardItemView itemView)
		{
			if (attachView.DestroyVFX.IsSet())
			{
				InstantiateVFX(attachView.DestroyVFX, attachView, itemView);
			}
			
			PlayTween(attachView.tweenOnDestroy, attachView);
			// Waits while the view's stored tween is active. If no tween was set or it has ended,
			// the wait finishes on the first check and the object is destroyed straight away.
			yield return new WaitWhile(() => attachView.tween != null && attachView.tween.active);
			UnityEngine.Object.Destroy(attachView.gameObject);
		}
		
		private static void PlayTween(UIMergeItemAttachmentView.Tweens tween, UIMergeItemAttachmentView attachView)
		{
			if (tween == UIMergeItemAttachmentView.Tweens.None) { return; }
			
			// Kills any running tween before assigning a new one, so tweens never stack on the
			// same transform.
			attachView.tween?.Kill();
			if (tween == UIMergeItemAttachmentView.Tweens.Heartbeat)
			{
				// Scales up to 1.3 over 0.15 s, and two yoyo loops bring it back, for 0.3 s in
				// total.
				attachView.tween = attachView.transform.DOScale(1.3f, 0.15f)
					.SetEase(Ease.InOutSine)
					.SetLoops(2, LoopType.Yoyo);
			}
			else if (tween == UIMergeItemAttachmentView.Tweens.SizeDownSizeUp)
			{
				// Only scales down to 0.7 over 0.1 s; the scale is not tweened back here.
				attachView.tween = attachView.transform.DOScale(0.7f, 0.1f).SetEase(Ease.InSine);
			}
			else if (tween == UIMergeItemAttachmentView.Tweens.Shake)
			{
				// Shakes position for 0.3 s with strength 3, vibrato 10 and randomness 90.
				attachView.tween = attachView.transform.DOShakePosition(0.3f, 3.0f, 10, 90.0f)
					.SetEase(Ease.InOutSine);
			}
			else if (tween == UIMergeItemAttachmentView.Tweens.SizeUpFade)
			{
				var durationFade = 1.0f;
				//add Alpha tween
				var image = attachView.GetComponent<UnityEngine.UI.Image>();
				Tween fading = null;
				// The fade runs only when the attachment has an Image; otherwise the object just
				// grows.
				if (image != null)
				{
					fading = image.DOFade(0, durationFade)
						.SetEase(Ease.InSine);
				}
				
				// Grows to scale 1.5 over one second alongside the one-second fade. The OnKill
				// callback also kills the fade, so a later tween or kill never leaves a fade
				// running on its own.
				attachView.tween = attachView.transform.DOScale(1.5f, 1)
					.From(1, true)
					.SetEase(Ease.InOutSine)
					.OnKill(() => fading?.Kill());
			}
		}

		public static void OnUnload(HouseGame game, HouseGameView gameView, UIMergeItemAttachmentView attachView, UIMergeBoardItemView itemVIew)
		{
		}

		private static void InstantiateVFX(SkyAssetPrefab prefab, UIMergeItemAttachmentView attachView, UIMergeBoardItemView itemView)
		{
			var vfxObject = prefab.Instantiate();
			// Attaching to the board keeps the VFX alive after the item goes away. Passing false
			// and then setting the world position places the VFX exactly at the item.
			vfxObject.transform.SetParent(itemView.BoardView.transform, false);
			vfxObject.transform.position = itemView.transform.position;
		}
	}
}
