/*
 * Places a flying bomb's two-point curve across the screen and returns the bomb to its object pool
 * when it is destroyed. InitializePath draws a start on the left or right edge and an end on the
 * other side, converts both from a unit range into world units bounded by the camera view plus a
 * fade margin, and aims both curve points along the start-to-end line.
 */
using System;
using UnityEngine;
using Miraren.TravellersCafe;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
	public static class BombViewController
	{
		public static void OnInitialize(CoreGameView gameView, BombView bombView, int planeUid, short planeType, float speed, short hp)
		{
			
		}

        public static void InitializePath(BombView bombView)
        {
			Vector2 startPos, endPos;
			GetRandomStartEndPos(out startPos, out endPos);
			
			// Set Curve[0] and Curve[1] to our start/end positions so attributes like orientation are auto-filled
            bombView.curve[0].position = new Vector3(startPos.x, startPos.y, bombView.curve[0].position.z);
            bombView.curve[1].position = new Vector3(endPos.x, endPos.y, bombView.curve[1].position.z);

            // This is the start-to-end direction vector, not a midpoint; FromToRotation turns each
            // point's local right axis onto it, so both ends of the curve face along the straight
            // line.
            var center = endPos - startPos;

            bombView.curve[0].rotation = Quaternion.FromToRotation(Vector3.right, center);
            bombView.curve[1].rotation = Quaternion.FromToRotation(Vector3.right, center);

            // Both ends keep unit scale here, whereas the plane and flight-path versions scale
            // them by path length.
            bombView.curve[0].transform.localScale = Vector3.one;
            bombView.curve[1].transform.localScale = Vector3.one;
        }
		
		public static void OnUpdate(CoreGameView gameView, BombView bombView, float deltaTime)
		{
			
		}
		
		public static void UpdateSpeed(BombView bombView, Vector3 moveFrom, Vector3 moveTo, float deltaTime)
		{
			
		}
		
		public static void StartFlight(BombView bombView)
		{
			
		}
		
		public static void OnClick(BombView bombView)
		{
			
		}
		
		public static void OnFlyItemDestroy(BombView bombView)
		{
			// Hands the object back to its pool through GameObjectPoolChild instead of destroying
			// it.
			bombView.GetComponent<GameObjectPoolChild>().Release();
		}
		
		private static void GetRandomStartEndPos(out Vector2 startPos, out Vector2 endPos)
		{
			// Pick a random start position on the left or right side
			startPos = GetRandomStartPosition(-0.2f, 0.75f);
			
			// Pick a random end position on the left or right side
			endPos = GetRandomEndPosition(-0.75f, 0.75f);

			// Make sure we aren't in the same horizontal quadrant
			while (Mathf.Sign(startPos.x) == Mathf.Sign(endPos.x))
			{
				// Start x is always -1 or 1, so this rerolls until the end lies on the other side.
				// A swapped end can have any x; for example, start x -1 and end x 0.3 give signs
				// -1 and 1 and are accepted.
				endPos = GetRandomEndPosition(-0.75f, 0.75f);
			}

			var worldMaxExtent = FlyItemViewController.GetMaxExtent();
			var fadeDist = FlyItemViewController.GetFadeDistance();
			
			// World position of the top-right screen corner. Adding the fade distance pushes the
			// ±1 edge positions one fade distance past it, and GetMaxExtent caps each axis.
			var worldExtent = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
			worldExtent.x = Mathf.Min(worldExtent.x + fadeDist, worldMaxExtent.x);
			worldExtent.y = Mathf.Min(worldExtent.y + fadeDist, worldMaxExtent.y);
			
			// Scale to world extends
			startPos = new Vector2(startPos.x * worldExtent.x, startPos.y * worldExtent.y);
			// Example: with start (-1, 0.5) and an extent of (6, 10), the start becomes (-6, 5).
			endPos = new Vector2(endPos.x * worldExtent.x, endPos.y * worldExtent.y);
		}

		private static Vector2 GetRandomStartPosition(float minY, float maxY)
		{
			var startPos = Vector2.zero;
			
			// The integer overload excludes its upper bound, so this yields 0 or 1 with even odds.
			bool left = UnityEngine.Random.Range(0, 2) == 0;
			startPos.x = left ? -1f : 1f;
			startPos.y = UnityEngine.Random.Range(minY, maxY);
			return startPos;
		}
		
		private static Vector2 GetRandomEndPosition(float minY, float maxY)
		{
			var endPos = Vector2.zero;
			
			bool left = UnityEngine.Random.Range(0, 2) == 0;
			endPos.x = left ? -1f : 1f;
			endPos.y = UnityEngine.Random.Range(-1f, 1f);

			// Flip them?
			if (UnityEngine.Random.Range(0f, 1f) > 0.75f)
			{
				// About one time in four (a draw above 0.75), x and y swap, so the end lands on
				// the top or bottom edge (y = ±1) with x anywhere in [-1, 1].
				var x = endPos.x;
				endPos.x = endPos.y;
				endPos.y = x;
			}
			
			return endPos;
		}
	}
}
