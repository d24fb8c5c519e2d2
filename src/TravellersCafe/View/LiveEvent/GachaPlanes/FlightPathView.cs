using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// A flight path drawn across the screen for the flying items.
    /// </summary>
    public class FlightPathView : MonoBehaviour
    {
        public FlightCurve curve;

        public void Initialize() => FlightPathViewController.Initialize(this);
        public Vector3 GetStartPosition() => FlightPathViewController.GetStartPosition(this);
        public Vector3 GetEndPosition() => FlightPathViewController.GetEndPosition(this);
    }
}
