/*
 * Sends a StartScene analytics event with the scene name under the key scene.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public static class AnalyticsUtil
{
    public static void OnStartScene(string sceneName)
    {
        Analytics.CustomEvent("StartScene", new Dictionary<string, object> { { "scene", sceneName } });
    }
}
