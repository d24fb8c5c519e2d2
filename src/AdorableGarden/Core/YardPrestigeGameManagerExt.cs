/*
 * Runs a coroutine on the prestige manager that starts the YardPrestige loading state. After more
 * than 2.5 seconds of frame time it switches the sky scene to Garden and ends loading.
 */
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.Core
{
    public static class YardPrestigeGameManagerExt
	{
        public static void OnStart(YardPrestigeGameManager manager)
		{
			manager.StartCoroutine(YardPrestigeGameManagerExt.Renovate());
		}

        public static IEnumerator Renovate()
        {
            MetaManager.instance.skySceneManager.LoadingStart("YardPrestige");
            float timePassed = 0f;
            while (true)
            {
                // Time.deltaTime follows the time scale, so a paused game stalls this wait.
                timePassed += Time.deltaTime;
                if (timePassed > 2.5f)
                {
                    break;
                }
                yield return null;
            }
            MetaManager.instance.skySceneManager.SetSkyScene(SkyScene.Garden, true);
            MetaManager.instance.skySceneManager.LoadingEnd("YardPrestige");
            yield break;
        }
    }
}
