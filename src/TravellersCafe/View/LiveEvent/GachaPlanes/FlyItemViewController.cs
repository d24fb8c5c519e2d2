using UnityEngine;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
	public static class FlyItemViewController
	{
		public static float GetFadeDistance()
		{
			return 1f;
		}

        public static Vector2 GetMaxExtent()
        {
			return ViewUtil.GetWorldMaxExtent();
        }

		/// <summary>
		/// Sets up the item hidden (alpha 0) and not flying. StartFlight must run before OnUpdate
		/// will move it.
		/// </summary>
		public static void OnInitialize(CoreGameView gameView, FlyItemView flyItemView, int uid, short planeType, float speed, short hp)
		{
			flyItemView.Uid = uid;
			flyItemView.PlaneType = planeType;
			flyItemView.Speed = speed;
			flyItemView.MaxHp = hp;
			flyItemView.CurHp = hp;
			flyItemView.IsFlying = false;
			flyItemView.FlightPercent = 0f;
			// -1 means not paused. OnUpdate treats any value of 0 or more as a pause still active.
			flyItemView.PauseFlightUntil = -1f;
			flyItemView.canvasGroup.alpha = 0f;
			flyItemView.Scale = 1f;
			
			flyItemView.InitializePath();
			InitializeHp(flyItemView);
		}
		
		public static void OnUpdate(CoreGameView gameView, FlyItemView flyItemView, float deltaTime)
		{
			if (!flyItemView.IsFlying)
            {
				return;
            }
			
            // Resume the flight once the pause has elapsed
			if (flyItemView.PauseFlightUntil > 0f && flyItemView.PauseFlightUntil < Time.time)
            {
				flyItemView.PauseFlightUntil = -1f;
            }

			if (flyItemView.PauseFlightUntil >= 0f)
            {
				return;
            }

			// Store off our move from in its current state
			var moveFrom = flyItemView.curve.GetPointAt(flyItemView.FlightPercent);

			// Calculate the distance on our curve to move at our current speed
			var curveLength = flyItemView.curve.length;
			// CurSpeed is in world units per second. Dividing by curve length turns it into a
			// fraction of the path, so speed holds on long and short curves alike.
			var distToMove = flyItemView.CurSpeed * deltaTime;
			
			// Clamp our flight percent between 0 and 1
            var flightPercent = Mathf.Clamp01(flyItemView.FlightPercent + (distToMove / curveLength));
			
			// Update our flight follow percentage
			flyItemView.curveFollow.percent = flightPercent;
			flyItemView.FlightPercent = flightPercent;
			
			// Store off our move to
			var moveTo = flyItemView.curve.GetPointAt(flightPercent);

            UpdateOrientation(flyItemView, moveFrom, moveTo);

			// Speed is updated after moving, so any change applies from the next frame.
			flyItemView.UpdateSpeed(moveFrom, moveTo, deltaTime);

            UpdateAlpha(flyItemView);

			// End?
            if (flightPercent >= 1f)
            {
				EndFlight(flyItemView);
            }
		}
		
        public static void OnClick(FlyItemView flyItemView)
		{
			// The callback fires before the pause is set, so a handler may read the item's state
			// and change it.
			flyItemView.onClick?.Invoke(flyItemView.Uid);

			// Wait a moment before letting this thing move again. This makes the visual a little cleaner.
            flyItemView.PauseFlightUntil = Time.time + 0.1f;
		}

		public static void OnHpChanged(FlyItemView flyItemView, short oldHp, short newHp)
		{
			// Don't change HP bar visuals if it's a 1hp plane
			if (flyItemView.MaxHp <= 1)
            {
				return;
            }

			// HP decreased
			if (newHp < oldHp)
            {
				// Lose any HP from oldHp up to but not including newHp
				for (int i = oldHp - 1; i >= newHp; i--)
                {
                    var hpIcon = flyItemView.hpBar.GetActiveObject(i);
					var hpAnimSimple = hpIcon.transform.GetChild(0).GetComponent<AnimSimple>();
                    hpAnimSimple.Play();
                }
            }
			// HP increased
			else
            {
				// Gain up to newHp
				var numToGain = (newHp - oldHp);
				for (int i = 0; i < numToGain; ++i)
                {
                    // Gained icons come from the pool and are placed last, so they follow the
                    // icons already shown.
                    var hpIcon = flyItemView.hpBar.Get<CanvasGroup>();
                    hpIcon.alpha = 1f;
                    hpIcon.transform.SetAsLastSibling();
                }
            }
		}
		
		public static void OnFlyItemDestroy(FlyItemView flyItemView)
		{
			flyItemView.GetComponent<GameObjectPoolChild>().Release();
		}
        
		public static void StartFlight(FlyItemView flyItemView)
		{
            flyItemView.FlightPercent = 0f;
            flyItemView.CurSpeed = flyItemView.Speed;
            flyItemView.canvasGroup.alpha = 0f;
			flyItemView.IsFlying = true;
			flyItemView.curveFollow.percent = 0f;
			
			// Orient toward moving direction
			var moveFrom = (Vector2)flyItemView.curve.GetPointAt(0f);
			var moveTo = (Vector2)flyItemView.curve.GetPointAt(0.05f);
			UpdateOrientation(flyItemView, moveFrom, moveTo);
		}

		private static void EndFlight(FlyItemView flyItemView)
        {
			// Deactivate this item if we reach the end of the curve
            flyItemView.IsFlying = false;
            flyItemView.onFlightEnd?.Invoke(flyItemView.Uid);
        }

		private static void InitializeHp(FlyItemView flyItemView)
        {
			// We display the HP bar for >1hp planes
            if (flyItemView.MaxHp > 1)
            {
                flyItemView.hpBar.gameObject.SetActive(true);
                // Old icons are released first, so a pooled item reused with a new HP count never
                // keeps extra icons.
                flyItemView.hpBar.ReleaseAll();
                // Create HP icons
                for (int i = 0; i < flyItemView.MaxHp; i++)
                {
                    var hpIcon = flyItemView.hpBar.Get<CanvasGroup>();
                    hpIcon.alpha = 1f;
                    hpIcon.transform.SetAsLastSibling();
                }
            }
            else
            {
                flyItemView.hpBar.gameObject.SetActive(false);
            }
        }

		private static void UpdateOrientation(FlyItemView flyItemView, Vector3 moveFrom, Vector3 moveTo)
		{
			// Don't change anything if we aren't moving horizontally
			if (MathUtil.NearlyEquals(moveFrom.x, moveTo.x, 0.001f))
            {
                return;
            }

			bool isMovingRight = moveFrom.x < moveTo.x;
			// Should we flip ourselves horizontally
			float xScale = 
				flyItemView.flipOnOppositeDir ?
				flyItemView.Scale * (isMovingRight ? -1 : 1) : // If we're configured to flip, flip the xScale
				   flyItemView.Scale ; // Otherwise just set it to our base

			flyItemView.itemTrans.localScale = new Vector3(xScale, flyItemView.Scale, flyItemView.Scale);
		}
		
		private static void UpdateAlpha(FlyItemView flyItemView)
        {
			var curveLength = flyItemView.curve.length;
            var distTraveledSoFar = flyItemView.FlightPercent * flyItemView.curve.length;

			// Ease in/out distance in world units
            var fadeDistRemaining = GetFadeDistance();
            
            // Fade in
            if (distTraveledSoFar <= fadeDistRemaining)
            {
                flyItemView.canvasGroup.alpha = distTraveledSoFar / fadeDistRemaining;
            }
			else
            {
				// Fade out
				if (distTraveledSoFar >= curveLength - fadeDistRemaining)
                {
					var fadeMaxExtent = curveLength - distTraveledSoFar;
					flyItemView.canvasGroup.alpha = fadeMaxExtent / fadeDistRemaining;
                }
				// Fully visible
				else
				{
					flyItemView.canvasGroup.alpha = 1f;
				}
            }
		}
	}
}
