/*
 * Lays out a FlightPathView's curve as a random path across the screen. The path starts on the
 * left or right edge and ends on the opposite side, no higher than the start, with both points in
 * world units. Initialize places the first two curve points, aims both along the start-to-end
 * line, rolls each by a random angle and scales them up for longer paths. GetStartPosition and
 * GetEndPosition read the first and last curve points back, so they reflect a layout only after
 * Initialize has run.
 */
using System;
using UnityEngine;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
	public static class FlightPathViewController
	{
        public static void Initialize(FlightPathView pathView)
        {
            Vector2 startPos, endPos;
            GetRandomStartEndPos(out startPos, out endPos);

            // Set Curve[0] and Curve[1] to our start/end positions so attributes like orientation are auto-filled
            pathView.curve[0].position = new Vector3(startPos.x, startPos.y, pathView.curve[0].position.z);
            pathView.curve[1].position = new Vector3(endPos.x, endPos.y, pathView.curve[1].position.z);

            const float innerAngle = 90f;
            const float outerAngle = 0f;
            bool isStartPosLeft = startPos.x < 0f;
            // A left start rolls within [0, 90] degrees and a right start within [-90, 0], so the
            // start always tilts toward the same half.
            float minRollMod = isStartPosLeft ? -outerAngle : -innerAngle;
            float maxRollMod = isStartPosLeft ? innerAngle : outerAngle;

            var center = endPos - startPos;

            pathView.curve[0].rotation = Quaternion.FromToRotation(Vector3.right, center);
            pathView.curve[0].transform.Rotate(0f, 0f, UnityEngine.Random.Range(minRollMod, maxRollMod));

            pathView.curve[1].rotation = Quaternion.FromToRotation(Vector3.right, center);
            // With integer arguments this is the integer overload, so the end roll is a whole
            // number of degrees from -30 to 29.
            pathView.curve[1].transform.Rotate(0f, 0f, UnityEngine.Random.Range(-30, 30));
            
            // This uses the fixed 8.5 by 14 extent from this class, not the camera-based extent
            // used to place the points.
            var worldExtent = GetMaxExtent();
            var maxExtentX = worldExtent.x * 2;
            var maxDiagonalExtent = Mathf.Sqrt(Mathf.Pow(worldExtent.x * 2, 2) + Mathf.Pow(worldExtent.y * 2, 2));
            // Maps path length from the full width (0) to the full diagonal (1). With 8.5 by 14,
            // the width is 17 and the diagonal is about 32.76, so a length of 24.88 gives 0.5 and
            // an average size of 1.25. Lerp clamps its factor, so paths shorter than 17 get 0.75.
            var sizePerc = (center.magnitude - maxExtentX) / (maxDiagonalExtent - maxExtentX);
            var averageSize = Mathf.Lerp(0.75f, 1.75f, sizePerc);
            
            // Each end gets its own random scale within 0.1 of the average.
            pathView.curve[0].transform.localScale = (Vector3.one * UnityEngine.Random.Range(averageSize - 0.1f, averageSize + 0.1f));
            pathView.curve[1].transform.localScale = (Vector3.one * UnityEngine.Random.Range(averageSize - 0.1f, averageSize + 0.1f));
        }

        public static Vector3 GetStartPosition(FlightPathView pathView)
        {
            return pathView.curve[0].position;
        }
        
        public static Vector3 GetEndPosition(FlightPathView pathView)
        {
            // Uses pointCount - 1, so this still returns the final point when the curve has more
            // than the two points Initialize sets.
            return pathView.curve[pathView.curve.pointCount - 1].position;
        }
		
		public static float GetFadeDistance()
		{
			return 1f;
		}

        private static Vector2 GetMaxExtent()
        {
	        return new Vector2(8.5f, 14f);
        }

		private static void GetRandomStartEndPos(out Vector2 startPos, out Vector2 endPos)
		{
			// Pick a random start position on the left or right side
			startPos = GetRandomStartPosition(-0.2f, 0.75f);
			
			// Pick a random end position on the left or right side
			endPos = GetRandomEndPosition(-0.75f, 0.75f);

			// Make sure we aren't in the same quadrant
			while (endPos.y > startPos.y || Mathf.Sign(startPos.x) == Mathf.Sign(endPos.x))
			{
				endPos = GetRandomEndPosition(-0.75f, 0.75f);
			}

			var worldMaxExtent = GetMaxExtent();
			var fadeDist = GetFadeDistance();
			
			// Same extent calculation as placing the start: the screen corner plus the fade
			// distance, capped per axis by GetMaxExtent.
			var worldExtent = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
			worldExtent.x = Mathf.Min(worldExtent.x + fadeDist, worldMaxExtent.x);
			worldExtent.y = Mathf.Min(worldExtent.y + fadeDist, worldMaxExtent.y);
			
			// Scale to world extends
			startPos = new Vector2(startPos.x * worldExtent.x, startPos.y * worldExtent.y);
			endPos = new Vector2(endPos.x * worldExtent.x, endPos.y * worldExtent.y);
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
                // About one draw in four swaps x and y, moving the end to the top or bottom edge.
                var x = endPos.x;
                endPos.x = endPos.y;
                endPos.y = x;
            }
			
			return endPos;
		}
		
		private static Vector2 GetRandomStartPosition(float minY, float maxY)
		{
			var startPos = Vector2.zero;
			
			// The integer overload returns 0 or 1 with even odds, so the start is on either side
			// equally often.
			bool left = UnityEngine.Random.Range(0, 2) == 0;
			startPos.x = left ? -1f : 1f;
			startPos.y = UnityEngine.Random.Range(minY, maxY);
			return startPos;
		}
		
		private static bool IsInOppositeQuadrant(Vector2 refPos, Vector2 testPos)
		{
			return Mathf.Sign(refPos.x) != Mathf.Sign(testPos.x) &&
				   Mathf.Sign(refPos.y) != Mathf.Sign(testPos.y);
		}

		private static void SetRotations(FlightPathView pathView, Vector2 startPos, Vector2 endPos)
		{
			// Angle our curve left depending on if we are starting off on the left or right
			bool isStartPosLeft = startPos.x < endPos.x;
			float maxRoll = 65f;
			float minRoll = 15f;
			Vector2 forwardVector = isStartPosLeft ? Vector2.right : Vector2.left;
			float minRollMod = isStartPosLeft ? -minRoll : -maxRoll;
			float maxRollMod = isStartPosLeft ? maxRoll : minRoll;
			// Set our roll level a bit
			float curRoll = UnityEngine.Random.Range(minRollMod, maxRollMod);
			pathView.curve[0].rotation = Quaternion.FromToRotation(Vector3.right, forwardVector);
			pathView.curve[0].transform.Rotate(0f, 0f, curRoll);

			// Calculate our previous orientation
			float prevAngle = Vector2.Angle(pathView.curve[0].transform.right, Vector2.up);

			pathView.curve[1].rotation = Quaternion.FromToRotation(Vector3.right, -Vector3.up);
			
			var endRoll = isStartPosLeft ? UnityEngine.Random.Range(0f, prevAngle) : UnityEngine.Random.Range(-prevAngle, 0f);
            pathView.curve[1].transform.Rotate(0f, 0f, endRoll);
		}
	}
}
