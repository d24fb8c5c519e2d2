/*
 * Plans and drives a plane's flight along a random two-point curve. InitializePath picks either a
 * near-level crossing or a path that dips toward the opposite side, then aims, rolls and sizes the
 * curve ends by path length. StartFlight sets the opening speed from the curve's first slope.
 * UpdateSpeed, given the previous and next points each step, speeds the plane up going down and
 * slows it going up, between a floor and a cap. A static counter makes level crossings grow
 * likelier after each dipping path and is shared by every plane.
 */
using System;
using UnityEngine;
using Miraren.TravellersCafe;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
	public static class PlaneViewController
	{
        /// <summary>
        /// Counts dipping paths since the last level crossing, across all planes; a level crossing
        /// resets it to 0.
        /// </summary>
        private static short timesSinceStraightPath;

        private static float GetMaxThrust()
        {
	        return 7.5f;
        }

        private static float GetMinSpeed(PlaneView planeView)
        {
	        // Speed floor: the plane's base Speed times its speedMult.
	        return planeView.Speed * planeView.speedMult;
        }

        private static float GetMaxSpeed()
        {
	        return 5f;
        }
		
        private static float GetMaxAcceleration()
        {
	        return 7.5f;
        }

        public static void OnInitialize(CoreGameView gameView, PlaneView planeView, int planeUid, short planeType, float speed, short hp)
		{
			
		}

        public static void InitializePath(PlaneView planeView)
        {
			Vector2 startPos, endPos;
			GetRandomStartEndPos(out startPos, out endPos);
			
			// Set Curve[0] and Curve[1] to our start/end positions so attributes like orientation are auto-filled
            planeView.curve[0].position = new Vector3(startPos.x, startPos.y, planeView.curve[0].position.z);
            planeView.curve[1].position = new Vector3(endPos.x, endPos.y, planeView.curve[1].position.z);

            const float innerAngle = 90f;
            const float outerAngle = 0f;
            bool isStartPosLeft = startPos.x < 0f;
            float minRollMod = isStartPosLeft ? -outerAngle : -innerAngle;
            float maxRollMod = isStartPosLeft ? innerAngle : outerAngle;

            var center = endPos - startPos;

            planeView.curve[0].rotation = Quaternion.FromToRotation(Vector3.right, center);
            planeView.curve[0].transform.Rotate(0f, 0f, UnityEngine.Random.Range(minRollMod, maxRollMod));

            planeView.curve[1].rotation = Quaternion.FromToRotation(Vector3.right, center);
            planeView.curve[1].transform.Rotate(0f, 0f, UnityEngine.Random.Range(-30, 30));
            
            var worldExtent = FlyItemViewController.GetMaxExtent();
            var maxExtentX = worldExtent.x * 2;
            var maxDiagonalExtent = Mathf.Sqrt(Mathf.Pow(worldExtent.x * 2, 2) + Mathf.Pow(worldExtent.y * 2, 2));
            // Same length-to-size mapping as the flight path, but the extent comes from
            // FlyItemViewController.GetMaxExtent.
            var sizePerc = (center.magnitude - maxExtentX) / (maxDiagonalExtent - maxExtentX);
            var averageSize = Mathf.Lerp(0.75f, 1.75f, sizePerc);
            
            planeView.curve[0].transform.localScale = (Vector3.one * UnityEngine.Random.Range(averageSize - 0.1f, averageSize + 0.1f));
            planeView.curve[1].transform.localScale = (Vector3.one * UnityEngine.Random.Range(averageSize - 0.1f, averageSize + 0.1f));
        }

        public static void OnUpdate(CoreGameView gameView, PlaneView planeView, float deltaTime)
        {
        }

        public static void UpdateSpeed(PlaneView planeView, Vector3 moveFrom, Vector3 moveTo, float deltaTime)
        {
	        var minSpeed = GetMinSpeed(planeView);
            var acceleration = GetMaxAcceleration();

            float acceleratePerSec = 0f;
            if (moveTo.x == moveFrom.x)
            {
	            // Exactly vertical steps use the full rate: moving up slows by 7.5 per second and
	            // moving down speeds up by 7.5.
	            acceleratePerSec = moveTo.y > moveFrom.y ? -acceleration : acceleration;
            }
			else
            {
	            float yPerc = (moveTo.y - moveFrom.y) / Mathf.Abs(moveTo.x - moveFrom.x);
	            // yPerc is rise over horizontal run. Negated, clamped and mapped to [0, 1], it
	            // gives these rates: a 45-degree descent gets +7.5, level flight gets 1.875 and a
	            // 45-degree climb gets -3.75. Level flight therefore still gains a little speed.
	            yPerc = (Mathf.Clamp(-yPerc, -1f, 1f) + 1f) / 2f;
	            acceleratePerSec = Mathf.Lerp(-acceleration * 0.5f, acceleration, yPerc);
            }

            planeView.CurSpeed += acceleratePerSec * deltaTime;
            // Keeps the speed between the floor and the 5 cap.
            planeView.CurSpeed = Mathf.Clamp(planeView.CurSpeed, minSpeed, GetMaxSpeed());
        }

        public static void StartFlight(PlaneView planeView)
        {
			// Determine how fast we want to start off
			var moveFrom = (Vector2)planeView.curve.GetPointAt(0f);
            var moveTo = (Vector2)planeView.curve.GetPointAt(0.05f);

			var maxAcceleration = GetMaxThrust();
            var maxSpeed = GetMaxSpeed();
            var finalSpeedMult = planeView.speedMult;
            if (moveTo.x == moveFrom.x)
            {
	            // Starting straight up raises the multiplier to the thrust value 7.5; starting
	            // straight down keeps speedMult.
	            finalSpeedMult = moveTo.y > moveFrom.y ? maxAcceleration : finalSpeedMult;
            }
			else
			{
				// Stop from moving toward y if we start off downward
				float yPerc = (moveTo.y - moveFrom.y) / Mathf.Abs(moveTo.x - moveFrom.x);
                yPerc = Mathf.Clamp01(yPerc);
                // Example: speedMult 1 and an upward slope of 0.5 give Lerp(1, 7.5, 0.5) = 4.25.
                finalSpeedMult = Mathf.Lerp(finalSpeedMult, maxAcceleration, yPerc);
            }

            // The result is capped at 5, so with Speed 1 the 4.25 above stands, but with Speed 2
            // it becomes 5.
            planeView.CurSpeed = Mathf.Min(planeView.Speed * finalSpeedMult, maxSpeed);
        }

        public static void OnClick(PlaneView planeView)
		{
		}

        public static void OnFlyItemDestroy(PlaneView planeView)
		{
			planeView.GetComponent<GameObjectPoolChild>().Release();
		}

        #region utility
		
		private static void GetRandomStartEndPos(out Vector2 startPos, out Vector2 endPos)
		{
            // Increase straight path chances exponentially if we keep getting middle path
            var straightPathChances = Mathf.Pow(2.5f, timesSinceStraightPath);
            // The level-crossing chance is w / (w + 10), where w = 2.5^n. After 0, 1, 2 and 3
            // dipping paths that is about 9%, 20%, 38% and 61%.
            var straightPathPaddedRange = (UnityEngine.Random.Range(0f, straightPathChances + 10f)); // + 10 for standard chances
            bool spawnStraightPath = straightPathPaddedRange <= straightPathChances;
			if (spawnStraightPath)
            {
                // Pick a random start position on the left or right side
                startPos = GetRandomStartPosition(-0.75f, 0.75f);
                // Straight path off the other side
                endPos = GetRandomEndPosition(startPos.x * -1, startPos.y - 0.2f, startPos.y + 0.2f);
                
                // Reset our times since straight path back to 0
                timesSinceStraightPath = 0;
            }
			else
            {
                // Pick a random start position on the left or right side
                startPos = GetRandomStartPosition(-0.2f, 0.75f);
                float startHalfWayDown =  startPos.y - 0.5f;
                float minEndY = -0.75f;
                // The end y is drawn in [-0.75, start - 0.5]; for example, a start at 0.6 gives an
                // end in [-0.75, 0.1]. This check keeps the lower bound from exceeding the upper
                // bound.
                if (minEndY > startHalfWayDown)
                {
					minEndY = startHalfWayDown;
                }
                // Pick a random end position on the opposite side
                endPos = GetRandomEndPosition(startPos.x * -1, minEndY, startHalfWayDown);

                timesSinceStraightPath++;
            }

			var worldMaxExtent = FlyItemViewController.GetMaxExtent();
			var fadeDist = FlyItemViewController.GetFadeDistance();
			
			// Same extent calculation as the other controllers: the screen corner plus the fade
			// distance, capped by the max extent.
			var worldExtent = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
			worldExtent.x = Mathf.Min(worldExtent.x + fadeDist, worldMaxExtent.x);
			worldExtent.y = Mathf.Min(worldExtent.y + fadeDist, worldMaxExtent.y);
			
			// Scale to world extends
			startPos = new Vector2(startPos.x * worldExtent.x, startPos.y * worldExtent.y);
			endPos = new Vector2(endPos.x * worldExtent.x, endPos.y * worldExtent.y);
		}

		private static Vector2 GetRandomStartPosition(float minY, float maxY)
		{
			var startPos = Vector2.zero;
			
			// The integer overload returns 0 or 1 with even odds.
			bool left = UnityEngine.Random.Range(0, 2) == 0;
			startPos.x = left ? -1f : 1f;
			startPos.y = UnityEngine.Random.Range(minY, maxY);
			return startPos;
		}
		
		private static Vector2 GetRandomEndPosition(float x, float minY, float maxY)
		{
			var endPos = Vector2.zero;
			// Callers pass the start's x negated, so the end always lies on the opposite edge.
			endPos.x = x;
			endPos.y = UnityEngine.Random.Range(minY, maxY);
			return endPos;
		}

        #endregion
	}
}
