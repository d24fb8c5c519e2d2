using System.Collections.Generic;
using UnityEngine;

namespace Miraren.Ads
{
    /// <summary>
    /// The Tapjoy offerwall, reached through this wrapper: once connected it keeps the events and purchases it
    /// is sent in sentEvents; no network.
    /// </summary>
    public class SkyOfferwallSubManager : MonoBehaviour
    {
        public bool isConnected;
        public readonly List<string> sentEvents = new List<string>();

        public void Connect()
        {
            isConnected = true;
        }

        public void LogEvent(string eventName, int value)
        {
            if (isConnected)
            {
                sentEvents.Add(eventName + ":" + value);
            }
        }

        public void LogPurchase(string productId, string currencyCode, double price)
        {
            if (isConnected)
            {
                sentEvents.Add($"Purchase:{productId}:{currencyCode}:{price}");
            }
        }
    }
}
