/*
 * Keeps the visuals of a multi-slot item box in step with the model's item count. It builds a grid
 * of parent transforms and places pooled item views on them by index, stacking extra layers on
 * each cell. Initialization and count updates both go through CreateItemView and RemoveItemView,
 * then refresh the full sign and the UI panel. A count increase animates each new view along a
 * pooled Bezier drop curve from the event's source position. Overflow and multi-drop events
 * instead fly separate room item views out to the garden and then raise drop-completed view
 * events. ItemParents must exist before any item view is created, because views find their parent
 * by grid cell.
 */
using UnityEngine.Rendering;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.Audio;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
	public static class ItemBoxMultiViewExt
	{
		public static void OnInitialize(BaseGame game, BaseGameView gameView, ItemBoxMultiView itemBoxView)
		{
			// Starts from a non-dropping state. HandleItemDrop is the only code here that sets
			// this flag to true.
			itemBoxView.IsItemDropping = false;
			
			// get prefab set
			itemBoxView.itemPool.ReleaseAll();
			// All pooled views are returned before the prefab is swapped, so later Get calls build
			// views from this definition's item prefab. If itemPrefab is null, the pool prefab
			// becomes null.
			itemBoxView.itemPool.prefab = itemBoxView.ItemBoxDef.itemPrefab?.GetPrefab();
			
			// regenerate item views
			itemBoxView.ItemViews.Clear();
			// The count comes from the model's item box for this template id, not from how many
			// views exist.
			var numItems = game.GetItemBoxManager(itemBoxView.TemplateId).GetOrAddItemBox(itemBoxView.TemplateId).numItems;
			// An empty box hides the whole visual but keeps its grid and UI setup.
			itemBoxView.viewTransform.gameObject.SetActive(numItems > 0);
			// The grid has to be rebuilt first, because CreateItemView looks up its parent
			// transform by (row, column) key.
			InitializeItemParents(itemBoxView, itemBoxView.maxDimention.x, itemBoxView.maxDimention.y);
			// Initial views appear in their slots at once. Only count increases from model events
			// animate.
			for (int i = 0; i < numItems; i++)
			{
				var itemView = CreateItemView(itemBoxView, i);
				itemBoxView.ItemViews.Add(itemView);
			}
			
			InitializeFullSign(game, gameView, itemBoxView);
			InitializeItemBoxUI(game, gameView, itemBoxView);
		}

		/// <summary>
		/// Pooled views go back to the pool first, then the grid parents are destroyed. The null
		/// check skips parents Unity has already destroyed.
		/// </summary>
		public static void OnUnload(BaseGame game, BaseGameView gameView, ItemBoxMultiView itemBoxView)
		{
			itemBoxView.IsItemDropping = false;
			itemBoxView.itemPool.ReleaseAll();
			foreach (var kv in itemBoxView.ItemParents)
			{
				if (kv.Value != null)
				{
					Object.Destroy(kv.Value.gameObject);
				}
			}
			itemBoxView.ItemParents.Clear();
			itemBoxView.ItemViews.Clear();
		}

		public static void OnClicked(BaseGame game, BaseGameView gameView, ItemBoxMultiView itemBoxView)
		{
			// A click only forwards a claim request, using pooled event data keyed by template id.
			// The view itself changes only when the model event comes back.
			gameView.ViewEventItemBoxClaim?.Invoke(EventDataPool.instance.GetViewEventItemBoxClaimData(itemBoxView.TemplateId));
		}

		public static void OnModelEventItemBoxUpdated(BaseGame game, BaseGameView gameView, ItemBoxMultiView itemBoxView, ModelEventItemBoxUpdatedData eventData)
		{
			// Every item box view receives every box's model events, so events for other boxes are
			// ignored.
			if (eventData.itemBoxId != itemBoxView.TemplateId) return;
			
			itemBoxView.viewTransform.gameObject.SetActive(eventData.newItemCount > 0);
			
			// if num items increased
			if (eventData.newItemCount > itemBoxView.ItemViews.Count)
			{
				for (int i = itemBoxView.ItemViews.Count; i < eventData.newItemCount; i++)
				{
					// initialize new item views
					var itemView = CreateItemView(itemBoxView, i);
					itemBoxView.ItemViews.Add(itemView);
					
					// animate new item fly into item box
					Vector2 fromWorldPos = eventData.fromWorldPos;
					// The target is read after CreateItemView has placed the view in its slot, so
					// the flight ends exactly where the view rests.
					Vector2 toWorldPos = itemView.GetPositionInWorldSpace();
					// The full sign and UI refresh when each flight finishes, not here.
					itemBoxView.StartCoroutine(HandleItemDrop(game, gameView, itemBoxView, itemView, fromWorldPos, toWorldPos));
				}
			}
			// if num items decreased
			else if (eventData.newItemCount < itemBoxView.ItemViews.Count)
			{
				// Views are removed from the end backward so RemoveAt never shifts an index still
				// to be visited. For example, 5 down to 2 removes indices 4, 3 and 2.
				for (int i = itemBoxView.ItemViews.Count - 1; i >= eventData.newItemCount; i--)
				{
					RemoveItemView(itemBoxView, i);
				}
				
				// Removal has no animation, so the sign and UI refresh right away.
				InitializeFullSign(game, gameView, itemBoxView);
				InitializeItemBoxUI(game, gameView, itemBoxView);
			}
		}
		
		public static void OnModelEventItemBoxOverflow(GardenGame game, GardenGameView gameView, ItemBoxMultiView itemBoxView, ModelEventItemBoxOverflowData eventData)
		{
			if (eventData.itemBoxId != itemBoxView.TemplateId) return;

			// The overflowing item already exists in the floor's model. A separate room item view
			// is created for it, not one of the box's pooled views.
			var item = game.floorManager.GetFloor(eventData.floorId).itemsManager.Get(eventData.itemInstanceId);
			var itemView = gameView.GetSubView<ItemsSubView>().CreateItemView(game, gameView, item);
			// The bounce point is the slot the next item would fill, computed from the current
			// view count.
			var bounceBoxWorldPos = GetBounceOffWorldPosition(itemBoxView);
			var toWorldPos = gameView.GetSubView<GardenSubView>().GardenView.RoomToWorldPosition(item.pos);
			itemBoxView.StartCoroutine(HandleItemOverflow(game, gameView, itemBoxView, itemView, eventData.fromWorldPos, bounceBoxWorldPos, toWorldPos));
		}
		
		public static void OnModelEventItemBoxMultiDrop(GardenGame game, GardenGameView gameView, ItemBoxMultiView itemBoxView, ModelEventItemBoxMultiDropData eventData)
		{
			if (eventData.itemBoxId != itemBoxView.TemplateId) return;

			// All the work is in HandleItemMultiDrop, which runs on this box view's coroutine
			// runner.
			itemBoxView.StartCoroutine(HandleItemMultiDrop(game, gameView, eventData.floorId, itemBoxView, eventData.itemInstanceIds, eventData.fromWorldPos, eventData.toRoomPosList));
		}

		/// <summary>
		/// Creates one parent per (i, j) cell at rowDelta*i + colDelta*j under origin, keyed by
		/// Vector2Int(i, j). Each parent gets a SortingGroup using the room's sorting order. Rows
		/// are created from the last index down, so higher row indices come first among origin's
		/// children.
		/// </summary>
		private static void InitializeItemParents(ItemBoxMultiView itemBoxView, int rowCount, int colCount)
		{
			// destroy existing item parents
			foreach (var kv in itemBoxView.ItemParents)
			{
				if (kv.Value != null)
				{
					Object.Destroy(kv.Value.gameObject);
				}
			}
			itemBoxView.ItemParents.Clear();
			
			// create new item parents
			for (int i = rowCount - 1; i >= 0; i--)
			{
				for (int j = 0; j < colCount; j++)
				{
					var parent = new GameObject($"Items_{i}{j}");
					parent.transform.SetParent(itemBoxView.origin, false);
					parent.transform.localPosition = (Vector3) itemBoxView.rowDelta * i + (Vector3) itemBoxView.colDelta * j;
					var sortingGroup = parent.AddComponent<SortingGroup>();
					sortingGroup.sortingOrder = itemBoxView.RoomView.GetSortingOrder();
					itemBoxView.sortingGroups.Add(sortingGroup);
					itemBoxView.ItemParents.Add(new Vector2Int(i, j), parent.transform);
				}
			}
		}

		/// <summary>
		/// Maps the index to (row, column, layer). It parents the pooled view to that cell and
		/// offsets it by stackDelta times the layer.
		/// </summary>
		private static ItemView CreateItemView(ItemBoxMultiView itemBoxView, int index)
		{
			var intPos = GetPosByIndex(itemBoxView, index);
			var parent = itemBoxView.ItemParents[new Vector2Int(intPos.x, intPos.y)];
			var itemView = itemBoxView.itemPool.Get<ItemView>();
			itemView.transform.SetParent(parent, false);
			itemView.transform.localPosition = (Vector3) itemBoxView.stackDelta * intPos.z;
			
			return itemView;
		}
		
		/// <summary>
		/// Out-of-range indices are ignored. A null entry is still removed from the list but
		/// nothing is returned to the pool.
		/// </summary>
		private static void RemoveItemView(ItemBoxMultiView itemBoxView, int index)
		{
			if (index >= 0 && index < itemBoxView.ItemViews.Count)
			{
				if (itemBoxView.ItemViews[index] != null)
				{
					var itemView = itemBoxView.ItemViews[index];
					itemBoxView.itemPool.Release(itemView);
				}
				itemBoxView.ItemViews.RemoveAt(index);
			}
		}

		/// <summary>
		/// The sign shows only when capacity is non-negative and the count has reached it. With
		/// maxDimention (2,3) and capacity 4: intPos1 is index 3 → (1,0,0), so pos1 = rowDelta;
		/// intPos2 is index 2 → (0,2,0), so pos2 = 3*colDelta. The sign's x is (rowDelta.x +
		/// 3*colDelta.x)/2 and its y is 3*colDelta.y. Both are added to origin's world position
		/// without origin's rotation or scale.
		/// </summary>
		private static void InitializeFullSign(BaseGame game, BaseGameView gameView, ItemBoxMultiView itemBoxView)
		{
			if (itemBoxView.fullSign == null) return;
			
			var itemBox = game.GetItemBoxManager(itemBoxView.TemplateId).GetOrAddItemBox(itemBoxView.TemplateId);
			var capacity = game.GetItemBoxCapacity(itemBoxView.TemplateId);
			if (capacity >= 0 && itemBox.numItems >= capacity)
			{
				itemBoxView.fullSign.gameObject.SetActive(true);
				var intPos1 = GetPosByIndex(itemBoxView, Mathf.Min(capacity - 1, itemBoxView.maxDimention.x * itemBoxView.maxDimention.y - 1));
				var intPos2 = GetPosByIndex(itemBoxView, itemBoxView.maxDimention.y - 1);
				var pos1 = itemBoxView.rowDelta * intPos1.x + itemBoxView.colDelta * intPos1.y;
				var pos2 = itemBoxView.rowDelta * intPos2.x + itemBoxView.colDelta * (intPos2.y + 1);
				var pos = new Vector2((pos1.x + pos2.x) / 2, pos2.y);
				itemBoxView.fullSign.position = new Vector3(itemBoxView.origin.position.x + pos.x,
					itemBoxView.origin.position.y + pos.y, itemBoxView.origin.position.z);
			}
			else
			{
				itemBoxView.fullSign.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The UI panel is created once, on first need. Removing the handler before adding it keeps
		/// exactly one OnClicked subscription, and Initialize runs on every refresh.
		/// </summary>
		private static void InitializeItemBoxUI(BaseGame game, BaseGameView gameView, ItemBoxMultiView itemBoxView)
		{
			var targetCamera = gameView.GetSubView<CameraSubView>().targetCamera;
			if (itemBoxView.UiItemBoxView == null)
			{
				itemBoxView.UiItemBoxView = ViewUIUtil.InstantiateUI(gameView.roomUiParent, itemBoxView.UiItemBoxView,
					itemBoxView.uiItemBoxViewPrefab, null, targetCamera);
				itemBoxView.UiItemBoxView.onPress -= itemBoxView.OnClicked;
				itemBoxView.UiItemBoxView.onPress += itemBoxView.OnClicked;
			}

			itemBoxView.UiItemBoxView.Initialize(game, gameView, itemBoxView);
		}

		/// <summary>
		/// Fills a layer row by row, then moves to the next layer. With maxDimention (2,3), index 7
		/// gives layer 7/6 = 1, remainder 1, row 1/3 = 0, column 1 % 3 = 1, so (0,1,1).
		/// </summary>
		private static Vector3Int GetPosByIndex(ItemBoxMultiView itemBoxView, int index)
		{
			var capPerLevel = itemBoxView.maxDimention.x * itemBoxView.maxDimention.y;
			var zPos = Mathf.FloorToInt((float) index / capPerLevel);
			var rem = index % capPerLevel;
			var xPos = Mathf.FloorToInt((float) rem / itemBoxView.maxDimention.y);
			var yPos = rem % itemBoxView.maxDimention.y;
			return new Vector3Int(xPos, yPos, zPos);
		}

		/// <summary>
		/// Repeats GetPosByIndex's arithmetic for the current view count, then turns the stacked
		/// local offset into world space through that cell's parent. Returns the zero vector when
		/// no grid exists.
		/// </summary>
		public static Vector3 GetBounceOffWorldPosition(ItemBoxMultiView itemBoxView)
		{
			if (itemBoxView.ItemParents == null || itemBoxView.ItemParents.Count == 0) return default;
			
			var capPerLevel = itemBoxView.maxDimention.x * itemBoxView.maxDimention.y;
			var numItems = itemBoxView.ItemViews.Count;
			var zPos = Mathf.FloorToInt((float) numItems / capPerLevel);
			var rem = numItems % capPerLevel;
			var xPos = Mathf.FloorToInt((float) rem / itemBoxView.maxDimention.y);
			var yPos = rem % itemBoxView.maxDimention.y;
			var localPos = (Vector3) itemBoxView.stackDelta * zPos;
			return itemBoxView.ItemParents[new Vector2Int(xPos, yPos)].TransformPoint(localPos);
		}

		/// <summary>
		/// Flies a view along a pooled curve whose middle point sits dropMidPtHeight above the
		/// higher endpoint, keeping the middle point's existing x and z. Each frame advances
		/// dropSpeedMult*deltaTime, capped at the remaining length. For example, length 6 at 12
		/// units per second and 60 fps is 0.2 per frame, about 30 frames. The view's sorting order
		/// is raised to 1 during the flight and reset to 0 afterwards.
		/// </summary>
		public static IEnumerator HandleItemMovement(BaseGameView gameView, ItemView itemView, Vector3 fromWorldPos, Vector3 toWorldPos)
		{
			itemView.SetSortingOrder(1);
			
			// animate new item fly into item box
			var itemsSubView = gameView.GetSubView<ItemsSubView>();
			var dropCurve = itemsSubView.dropCurvePool.Get<ItemDropCurve>();
			dropCurve.startPt.position = fromWorldPos;
			dropCurve.endPt.position = toWorldPos;
			float maxPtHeight = Mathf.Max(fromWorldPos.y, toWorldPos.y);
			dropCurve.midPt.position = new Vector3(dropCurve.midPt.position.x, maxPtHeight + itemsSubView.dropMidPtHeight, dropCurve.midPt.position.z);
			float totalDist = dropCurve.curve.length;
			float curDist = 0f;
			itemView.transform.position = fromWorldPos;
			while (curDist < totalDist)
			{
				yield return null;
				var stepDist = itemsSubView.dropSpeedMult * Time.deltaTime;
				stepDist = Mathf.Min(stepDist, totalDist - curDist);
				var newWorldPos = BezierCurveUtil.GetPointAtDistance(dropCurve.curve, curDist, stepDist, 10);
				itemView.transform.position = newWorldPos;
				curDist += stepDist;
			}

			// After the last step it waits one more frame, snaps the view exactly onto the target,
			// and returns the curve to the pool.
			yield return null;
			itemView.transform.position = toWorldPos;
			itemsSubView.dropCurvePool.Release(dropCurve);
			
			itemView.SetSortingOrder(0);
		}
		
		/// <summary>
		/// The coroutine sets the flag before its flight and clears it after, then refreshes the
		/// sign and UI once the view has landed.
		/// </summary>
		private static IEnumerator HandleItemDrop(BaseGame game, BaseGameView gameView, ItemBoxMultiView itemBoxView, ItemView itemView, Vector3 fromWorldPos, Vector3 toWorldPos)
		{
			itemBoxView.IsItemDropping = true;
			
			yield return HandleItemMovement(gameView, itemView, fromWorldPos, toWorldPos);
			
			InitializeFullSign(game, gameView, itemBoxView);
			InitializeItemBoxUI(game, gameView, itemBoxView);
			
			itemBoxView.IsItemDropping = false;
		}
		
		/// <summary>
		/// Makes two flights: into the box's next slot, then out to the item's room position. Then
		/// it pauses, plays the item UI animation if there is one, waits again and raises a
		/// drop-completed event with a true flag.
		/// </summary>
		private static IEnumerator HandleItemOverflow(GardenGame game, GardenGameView gameView, ItemBoxMultiView itemBoxView, ItemView itemView, Vector3 fromWorldPos, Vector2 bounceWorldPos, Vector3 toWorldPos)
		{
			yield return HandleItemMovement(gameView, itemView, fromWorldPos, bounceWorldPos);
			yield return HandleItemMovement(gameView, itemView, bounceWorldPos, toWorldPos);

			yield return new WaitForSeconds(0.1f);
			if (itemView.UiView != null)
			{
				itemView.UiView.PlayAnim();
				yield return itemView.UiView.WaitForAnimationDone();
			}
			
			yield return new WaitForSeconds(0.66f);
			gameView.ViewEventItemDropCompleted?.Invoke(EventDataPool.instance.GetViewEventItemDropCompleteData(itemView.Item.instanceId, true));
		}

		/// <summary>
		/// Starts one flight per item at 0.06 s intervals, each as its own coroutine, so the
		/// flights overlap. It then waits on each in turn, which ends only after all have finished.
		/// toRoomPosList is indexed in step with itemInstanceIds, and every position is converted
		/// through the same floor's view.
		/// </summary>
		private static IEnumerator HandleItemMultiDrop(GardenGame game, GardenGameView gameView, string floorId, ItemBoxMultiView itemBoxView, List<long> itemInstanceIds, Vector3 fromWorldPos, List<Vector2> toRoomPosList)
		{
			var gardenView = gameView.GetSubView<GardenSubView>().GardenView;
			var floorView = gardenView.GetFloorView(floorId);
			
			var itemsSubView = gameView.GetSubView<ItemsSubView>();
			List<ItemView> itemViews = new List<ItemView>();
			var movementCoroutines = ListPool<Coroutine>.Get();
			for (int i = 0; i < itemInstanceIds.Count; i++)
			{
				var itemInstanceId = itemInstanceIds[i];
				var item = game.GetItem(itemInstanceId);
				var itemView = itemsSubView.CreateItemView(game, gameView, item);
				itemViews.Add(itemView);
				var toRoomPos = (Vector3) toRoomPosList[i];
				Vector2 toWorldPos = floorView.RoomToWorldPosition(toRoomPos);
				movementCoroutines.Add(itemBoxView.StartCoroutine(HandleItemMovement(gameView, itemView, fromWorldPos, toWorldPos)));
				AudioUtil.PlaySound("SFX_RewardFlyOut");
				yield return new WaitForSeconds(0.06f);
			}

			foreach (var movementCor in movementCoroutines)
			{
				yield return movementCor;
			}
			
			ListPool<Coroutine>.Release(movementCoroutines);
			
			yield return new WaitForSeconds(0.5f);
			// After a 0.5 s pause, a drop-completed event with a false flag is raised for each
			// item, in launch order.
			for (int i = 0; i < itemViews.Count; i++)
			{
				gameView.ViewEventItemDropCompleted?.Invoke(EventDataPool.instance.GetViewEventItemDropCompleteData(itemViews[i].Item.instanceId, false));
			}
		}
	}
}
