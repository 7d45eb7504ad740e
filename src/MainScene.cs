/// <summary>
/// Main scene script; Load opens it through the loading scene.
/// </summary>
public class MainScene : SceneScript
{
    public static readonly string sceneName = "Main";

    public static void Load(SceneScript prevScene)
    {
        LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
    }
}
