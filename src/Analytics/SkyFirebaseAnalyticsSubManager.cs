using System.Collections.Generic;
using Miraren.Account;

namespace Miraren.Analytics
{
    /// <summary>
    /// Firebase analytics, reached through this wrapper: it starts once the player may be tracked
    /// (SkyFirebaseAnalyticsSubManagerExt.IsReadyToInit) and, while collection is on, keeps each event it is
    /// sent in sentEvents. The stand-in dependency check answers "Available" at once; no network.
    /// </summary>
    public class SkyFirebaseAnalyticsSubManager : MetaSubManager
    {
        public static bool isFirebaseAnalyticsInit;
        public static string userId;
        public static bool isCollectionEnabled;
        public readonly List<(string name, SkyFirebaseParam[] parameters)> sentEvents = new List<(string, SkyFirebaseParam[])>();

        public static void FirebaseSetUserId(uint uid)
        {
            userId = uid.ToString();
        }

        public static void FirebaseSetAnalyticsCollectionEnabled(bool isEnabled)
        {
            isCollectionEnabled = isEnabled;
        }

        public static void FirebaseCheckAndFixDependencies()
        {
            SkyFirebaseAnalyticsSubManagerExt.CheckAndFixDependenciesCallback("Available");
        }

        /// <summary>
        /// The app handle the Firebase calls go through: this sub-manager.
        /// </summary>
        public static SkyFirebaseAnalyticsSubManager FirebaseGetInstance()
        {
            return MetaManager.instance?.GetSubManager<SkyFirebaseAnalyticsSubManager>();
        }

        public void SkyLogFirebaseEvent(string name, params SkyFirebaseParam[] parameters)
        {
            if (isCollectionEnabled)
            {
                sentEvents.Add((name, parameters));
            }
        }

        dbPlayerData GetDbPlayerData()
        {
            return MetaManager.instance.GetSubManager<PlayerDataSubManager>()?.GetDbPlayerData();
        }

        protected override bool IsReadyToInit() => SkyFirebaseAnalyticsSubManagerExt.IsReadyToInit(this, MetaManager.instance, GetDbPlayerData());

        protected override void OnInit() => SkyFirebaseAnalyticsSubManagerExt.OnInit(this, MetaManager.instance, GetDbPlayerData());
    }

    public abstract class SkyFirebaseParam
    {
        public readonly string name;

        protected SkyFirebaseParam(string name)
        {
            this.name = name;
        }
    }

    public class SkyFirebaseParamString : SkyFirebaseParam
    {
        public readonly string value;

        public SkyFirebaseParamString(string name, string value) : base(name)
        {
            this.value = value;
        }
    }

    public class SkyFirebaseParamDouble : SkyFirebaseParam
    {
        public readonly double value;

        public SkyFirebaseParamDouble(string name, double value) : base(name)
        {
            this.value = value;
        }
    }
}
