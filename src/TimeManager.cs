using System;
using UnityEngine;

public static class TimeManager
{
    // Wall clock at startup, so Now goes on across launches (the hint cool-down is saved).
    static readonly double startTime = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - Time.realtimeSinceStartup;

    /// <summary>
    /// Wall clock in seconds.
    /// </summary>
    public static double Now
    {
        get { return startTime + Time.realtimeSinceStartup; }
    }
}
