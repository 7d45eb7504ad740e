/*
 * Switches scenes through an intermediate loading scene. LoadLevel remembers the previous target
 * and the new one in static properties, fades out and then loads the Loading scene. Once that
 * scene's component has run for more than 0.3 seconds, it loads the stored next scene, just once
 * thanks to loadingNextScene.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    public static readonly string sceneName = "Loading";

    public static string prevSceneName
    {
        get;
        set;
    }

    public static string nextSceneName
    {
        get;
        set;
    }

    public static void LoadLevel(Canvas canvas, string name)
    {
        prevSceneName = nextSceneName;
        nextSceneName = name;

        FadeInOutScreen.StartFadeOut(canvas, 0.2f, () => {
            Application.LoadLevel(sceneName);
        });
    }

    private float time;
    private bool loadingNextScene;

    void Awake()
    {
    }

    void Start()
    {
        time = 0;   
        loadingNextScene = false;
    }

    void Update()
    {
        time += Time.deltaTime;

        if (!loadingNextScene && IsLoadingCompleted()) { 
            loadingNextScene = true;
            OnLoadingCompleted();
        }
    }

    bool IsLoadingCompleted()
    {
        return time > 0.3f;
    }

    void OnLoadingCompleted()
    {
        Application.LoadLevel(nextSceneName);
    }
}
