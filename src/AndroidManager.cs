/*
 * Lazily builds one shared wrapper that holds the current Android activity read from the Unity
 * player class, and forwards named Java method calls to that activity.
 */
using UnityEngine;

public class AndroidManager {

    private const string main_class_name = "com.unity3d.player.UnityPlayer";

    private static AndroidManager _instance;
    public AndroidJavaObject activity;

    public static AndroidManager Instance
    {
        get
        {
            // The first read of Instance creates the wrapper and runs Init; after Release clears
            // it, the next read fetches the activity again.
            if(_instance == null)
            {
                _instance = new AndroidManager();
                _instance.Init();
            }
            return _instance;
        }
    }

    public void Init()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass(main_class_name);
        activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public static void Release()
    {
        _instance = null;
    }

    public static void AndroidCall(string method, params object[] args)
    {
        Instance.activity.Call(method, args);
        Debug.Log("AndroidCall: " + method);
    }
}
