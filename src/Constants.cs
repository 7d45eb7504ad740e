using UnityEngine;

public static class Constants
{
  /// <summary>
  /// Star targets: star character n needs nTargets[n - 1] stars (characters 2 to 16).
  /// </summary>
  public static readonly int[] nTargets = { 0, 10, 30, 60, 100, 150, 210, 280, 360, 450, 550, 700, 900, 1200, 1600, 2100 };

  /// <summary>
  /// Star counts at which the share popup offers the special character 41.
  /// </summary>
  public static readonly int[] nShareStarNum = { 20, 50, 100 };

  // The canvas is laid out for this screen height and scaled to the real one.
  const float ReferenceHeight = 1280;

  /// <summary>
  /// The offset that lifts bottom UI above the banner bar: the smart banner is 50 pixels high up
  /// to 720 pixels of screen height and 90 above, turned into canvas units.
  /// </summary>
  public static Vector3 SetBarHeight()
  {
    float screenHeight = Camera.main.pixelRect.height;
    float barPixels = screenHeight > 720 ? 90 : 50;
    return Vector3.up * (barPixels * ReferenceHeight / screenHeight);
  }
}
