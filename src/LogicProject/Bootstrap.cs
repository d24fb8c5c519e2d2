/*
 * Init logs a start message and a finish message through SkyDebug, with no steps between them.
 */
using System;
using UnityEngine;
using Miraren;
using Object = System.Object;

namespace LogicProject
{
    public class Bootstrap
    {
        public static void Init()
        {
            SkyDebug.Log("[ILRUNTIME] Logic Project initializing...");

            SkyDebug.Log("[ILRUNTIME] Logic Project initialized!");
        }
    }
}
