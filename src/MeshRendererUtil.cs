/*
 * Gets a T on the object, adding one only when missing.
 */
using UnityEngine;

public static class MeshRendererUtil
{
  public static T GetOrAddComponent<T>(GameObject o) where T : Component
  {
    var c = o.GetComponent<T>();
    return c != null ? c : o.AddComponent<T>();
  }
}
