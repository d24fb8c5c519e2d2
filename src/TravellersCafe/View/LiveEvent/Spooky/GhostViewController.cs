/*
 * Plans and paces ghost flights for the spooky event. InitializePath picks random start and end
 * points on opposite screen edges and sets both curve control points' position, rotation and
 * scale. StartFlight sets the initial speed from the curve's slope near its start. UpdateSpeed
 * then accelerates or brakes along the path within a floor and a cap. The static
 * timesSinceStraightPath counter is shared by every ghost, so each curved path raises the odds
 * that the next path is straight.
 */
using UnityEngine;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;

namespace Miraren.TravellersCafe.View.LiveEvent.Spooky
{
	public static class GhostViewController
	{
		/// <summary>
		/// Reset to 0 after a straight path and incremented after a curved one.
		/// </summary>
		private static short timesSinceStraightPath = 0;

		private static float GetMaxThrust()
		{
			return 7.50f; 
		}

		private static float GetMinSpeed(GhostView ghostView)
		{
			return ghostView.Speed * ghostView.speedMult;
		}

		private static float GetMaxSpeed()
		{
			return 5.00f; 
		}

		private static float GetMaxAcceleration()
		{
			return 7.50f; 
		}

		public static void OnInitialize(CoreGameView gameView, GhostView ghostView, int planeUid, short planeType, float speed, short hp)
		{
			ghostView.vfxTrail.gameObject.SetActive(false);
		}

		public static void InitializePath(GhostView ghostView)
		{
			Vector2 startPos, endPos;

			GetRandomStartEndPos(out startPos, out endPos);
			ghostView.curve[0].position = new Vector3(startPos.x, startPos.y, ghostView.curve[0].position.z);
			ghostView.curve[1].position = new Vector3(endPos.x, endPos.y, ghostView.curve[1].position.z);

			float minAngleDev = 90.00f;
			float maxAngleDev = 0.00f;

			// Despite the names, the start tangent is turned 0 to 90 degrees when starting on the
			// left and -90 to 0 degrees when starting on the right.
			bool left = startPos.x < 0.00f;
			float minAngle = left ? -maxAngleDev : -minAngleDev;
			float maxAngle = left ? minAngleDev : maxAngleDev;

			Vector3 pathDirection = (Vector3) endPos - (Vector3) startPos;

			// Each control point's local x-axis is first aligned with the straight line from start
			// to end, then given a random twist. The end point uses the int overload, so its twist
			// is a whole number from -30 to 29.
			ghostView.curve[0].rotation = Quaternion.FromToRotation(Vector3.right, pathDirection);
			ghostView.curve[0].transform.Rotate(0.00f, 0.00f, Random.Range(minAngle, maxAngle));
			ghostView.curve[1].rotation = Quaternion.FromToRotation(Vector3.right, pathDirection);
			ghostView.curve[1].transform.Rotate(0.00f, 0.00f, Random.Range(-30, 30));

			// scale based on starting/ending position distance
			Vector2 maxExtent = FlyItemViewController.GetMaxExtent();
			
			float minLength = maxExtent.x * 2;
			float maxLength = Mathf.Sqrt(Mathf.Pow(maxExtent.x * 2, 2) + Mathf.Pow(maxExtent.y*2, 2));
			float distance = pathDirection.magnitude;
			// The slider is not clamped, but Mathf.Lerp clamps its t. For example, a path as long
			// as the full width gives t 0 and scale 0.75, a path as long as the diagonal gives
			// scale 1.75, and each point then gets up to ±0.1 of jitter.
			float slider = (distance - minLength) / (maxLength - minLength);

			float scale = Mathf.Lerp(0.75f, 1.75f, slider);
			ghostView.curve[0].transform.localScale = Vector3.one * Random.Range(scale - 0.1f, scale + 0.1f);
			ghostView.curve[1].transform.localScale = Vector3.one * Random.Range(scale - 0.1f, scale + 0.1f);
		}

		public static void OnUpdate(CoreGameView gameView, GhostView ghostView, float deltaTime)
		{
		}

		/// <summary>
		/// The slope is positive when moving down. Rising at 45 degrees gives t 1 and +7.5
		/// acceleration, level flight gives t 0.5 and +1.875, and falling at 45 degrees gives t 0
		/// and -3.75. Purely vertical motion gives ±7.5. The result is clamped between
		/// Speed*speedMult and 5.
		/// </summary>
		public static void UpdateSpeed(GhostView ghostView, Vector3 moveFrom, Vector3 moveTo, float deltaTime)
		{
			float minSpeed = GetMinSpeed(ghostView);
			float maxAcceleration = GetMaxAcceleration();

			float accel = 0.00f;

			if (moveTo.x == moveFrom.x)
			{
				accel = (moveTo.y < moveFrom.y) ? -maxAcceleration : maxAcceleration;
			}
			else
			{
				float slope = (moveFrom.y - moveTo.y) / Mathf.Abs(moveTo.x - moveFrom.x);
				slope = (Mathf.Clamp(-slope, -1.00f, 1.00f) + 1.00f) / 2.00f;
				accel = Mathf.Lerp(-maxAcceleration * 0.5f, maxAcceleration, slope);
			}

			ghostView.CurSpeed += accel * deltaTime;
			ghostView.CurSpeed = Mathf.Clamp(ghostView.CurSpeed, minSpeed, GetMaxSpeed());
		}

		/// <summary>
		/// The slope is sampled between t 0 and t 0.05 of the curve. Falling gives positive values,
		/// clamped to 0..1, which lerp speedMult toward 7.5. A rising or level start keeps
		/// speedMult. For example, Speed 1, speedMult 1 and slope 0.5 give 4.25, and the result is
		/// capped at 5.
		/// </summary>
		public static void StartFlight(GhostView ghostView)
		{
			ghostView.curveFollow.UpdateTransform();
			ghostView.vfxTrail.gameObject.SetActive(true);

			Vector2 startPos = ghostView.curve.GetPointAt(0.00f);
			Vector2 secondPos = ghostView.curve.GetPointAt(0.05f);

			float maxThrust = GetMaxThrust();
			float maxSpeed = GetMaxSpeed();
			float speedMult = ghostView.speedMult;

			if (secondPos.x == startPos.x)
			{
				speedMult = (secondPos.y < startPos.y) ? maxThrust : speedMult;
			}
			else
			{
				float slope = (startPos.y - secondPos.y) / Mathf.Abs(secondPos.x - startPos.x);
				slope = Mathf.Clamp01(slope);
				speedMult = Mathf.Lerp(speedMult, maxThrust, slope);
			}

			ghostView.CurSpeed = Mathf.Min(ghostView.Speed * speedMult, maxSpeed); 
		}

		public static void OnClick(GhostView ghostView)
		{
		}

		public static void OnFlyItemDestroy(GhostView ghostView)
		{
			ghostView.GetComponent<GameObjectPoolChild>().Release();
		}

		private static void GetRandomStartEndPos(out Vector2 startPos, out Vector2 endPos)
		{
			// The odds of a straight path are 2.5^n / (2.5^n + 10). That gives about 9% at n=0,
			// 20% at n=1, 38% at n=2 and 61% at n=3.
			float chance = Mathf.Pow(2.50f, timesSinceStraightPath);
			float roll = Random.Range(0.00f, chance + 10);

			if (roll <= chance)
			{
				// A straight path keeps the end height within ±0.2 of the start height, mirrored
				// to the other side.
				startPos = GetRandomStartPosition(-0.75f, 0.75f);
				endPos = GetRandomEndPosition(startPos.x * -1, startPos.y - 0.2f, startPos.y + 0.2f);

				timesSinceStraightPath = 0;
			}
			else
			{
				// A curved path starts low and ends higher. For example, a start height of 0.1
				// gives an end height between 0.6 and 0.75.
				startPos = GetRandomStartPosition(-0.75f, 0.20f);

				float maxOffsetHeight = 0.75f; 
				float upperlimitHeight = startPos.y + 0.5f; 

				if (upperlimitHeight > maxOffsetHeight) upperlimitHeight = maxOffsetHeight; 

				endPos = GetRandomEndPosition(startPos.x * -1, upperlimitHeight, maxOffsetHeight);

				timesSinceStraightPath++;
			}

			Vector2 maxExtent = FlyItemViewController.GetMaxExtent();
			float fadeDistance = FlyItemViewController.GetFadeDistance();

			// Positions so far are normalized to -1..1. Here they are scaled by the top-right
			// screen corner in world units, widened by the fade distance.
			Vector2 screenWorldPosition = (Vector2)Camera.main.ScreenToWorldPoint(
				new Vector3(Screen.width, Screen.height));
			// Note: if a max extent is specified, then clamp the screen world position
			// a bit, otherwise it will not cause the fly item to despawn
			screenWorldPosition.x = Mathf.Min(screenWorldPosition.x + fadeDistance, maxExtent.x);
			screenWorldPosition.y = Mathf.Min(screenWorldPosition.y + fadeDistance, maxExtent.y);

			startPos = new Vector2(startPos.x * screenWorldPosition.x, startPos.y * screenWorldPosition.y);
			endPos = new Vector2(endPos.x * screenWorldPosition.x, endPos.y * screenWorldPosition.y);
		}

		private static Vector2 GetRandomStartPosition(float minY, float maxY)
		{
			Vector2 startPos = Vector2.zero;
			// Left and right edges are equally likely, since the int Range(0, 2) yields 0 or 1.
			bool left = Random.Range(0, 2) == 0;

			startPos.x = left ? -1.00f : 1.00f;
			startPos.y = Random.Range(minY, maxY);

			return startPos;
		}

		private static Vector2 GetRandomEndPosition(float x, float minY, float maxY)
		{
			Vector2 endPos = Vector2.zero;
			endPos.x = x;
			endPos.y = Random.Range(minY, maxY);

			return endPos;
		}
	}
}
