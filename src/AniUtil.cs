using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small animations, yielded inside coroutines.
/// </summary>
public static class AniUtil
{
  /// <summary>
  /// A hop: 0 at t = 0 and t = 1, 1 at t = 0.5.
  /// </summary>
  public static float JumpLerp(float t)
  {
    return 4 * t * (1 - t);
  }

  /// <summary>
  /// Calls f once a frame with t going from 0 to 1 over the seconds; the last call gets 1.
  /// </summary>
  public static IEnumerator Duration(float seconds, Action<float> f)
  {
    for (float time = 0; time < seconds; time += Time.deltaTime) {
      f(time / seconds);
      yield return null;
    }
    f(1);
  }

  /// <summary>
  /// A fall: f gets the height, from 1 down to 0 (the ground), bouncing on the way; the last call
  /// gets 0.
  /// </summary>
  public static IEnumerator DropAnimation(float seconds, Action<float> f)
  {
    return Duration(seconds, t => f(t < 1 ? 1 - BounceOut(t) : 0));
  }

  // Penner's easeOutBounce: 0 to 1 with three bounces at the end.
  static float BounceOut(float t)
  {
    if (t < 1 / 2.75f) return 7.5625f * t * t;
    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
    t -= 2.625f / 2.75f;
    return 7.5625f * t * t + 0.984375f;
  }
}

public static class ColorExtensions
{
  public static Color WithA(this Color c, float a)
  {
    c.a = a;
    return c;
  }
}
