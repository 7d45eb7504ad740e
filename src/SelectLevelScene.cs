/// <summary>
/// Level-select scene script; Load opens it through the loading scene.
/// </summary>
public class SelectLevelScene : SceneScript
{
    public static readonly string sceneName = "SelectLevel";

    public static void Load(SceneScript prevScene)
    {
        LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
    }
}
