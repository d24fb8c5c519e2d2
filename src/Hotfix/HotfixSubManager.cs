using System;
using System.Reflection;
using UnityEngine;

namespace Miraren.Hotfix
{
    /// <summary>
    /// Calls logic-project methods by name, so the caller does not bind to them at build time.
    /// </summary>
    public class HotfixSubManager : MonoBehaviour
    {
        private static HotfixSubManager _instance;
        public static HotfixSubManager instance => _instance != null ? _instance : (_instance = new GameObject("HotfixSubManager").AddComponent<HotfixSubManager>());

        /// <summary>
        /// Calls the static method of the type with this name; target is the instance for an instance method.
        /// </summary>
        public object Invoke(Type type, string methodName, object target, params object[] args)
        {
            var method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            if (method == null)
            {
                SkyDebug.LogError("[HotfixSubManager] " + type.FullName + "." + methodName + " not found");
                return null;
            }
            return method.Invoke(target, args);
        }
    }
}
