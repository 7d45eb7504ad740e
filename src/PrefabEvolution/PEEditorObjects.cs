/*
 * Small helpers: a serializable wrapper that exposes a GameObject's active flag as a property,
 * extension methods that set or clear hideFlags bits, and Utils, whose Create always returns null
 * and whose IsBuildingPlayer is always false.
 */
using UnityEngine;
using PrefabEvolution;
using System;

namespace PrefabEvolution
{
  [System.Serializable]
  public class GameObjectWrapper
  {
    public bool m_IsActive {
      get { return target.activeSelf; }
      set { target.SetActive(value); }
    }

    public GameObject target;
    public GameObjectWrapper(GameObject target) {
      this.target = target;
    }
  }

  internal static class PEHideFlagsUtility
  {
    internal static void HideFlagsSet(this UnityEngine.Object obj, HideFlags flags, bool value) {
      if (value)
        obj.AddHideFlags(flags);
      else
        obj.RemoveHideFlags(flags);
    }

    internal static void AddHideFlags(this UnityEngine.Object obj, HideFlags flags) {
      // ORing adds the given bits and leaves every other bit as it was.
      obj.hideFlags |= flags;
    }

    internal static void RemoveHideFlags(this UnityEngine.Object obj, HideFlags flags) {
      // ANDing with the complement clears only the given bits.
      obj.hideFlags &= ~flags;
    }

  }

  public static class Utils
  {
    public static T Create<T>() where T : class, new()
    {
      return null;
    }

    public static bool IsBuildingPlayer
    {
      get { return false; }
    }

  }

}
