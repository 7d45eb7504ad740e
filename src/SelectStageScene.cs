/// <summary>
/// Stage-select scene script; Load opens it through the loading scene.
/// </summary>
public class SelectStageScene : SceneScript
{
    public static readonly string sceneName = "SelectStage";

    public static void Load(SceneScript prevScene)
    {
        LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
    }
}
