public class PlayScene : SceneScript
{
    public static readonly string sceneName = "Play";

    /// <summary>
    /// The level the level editor hands over for a play-test.
    /// </summary>
    public static GameLevelData dataFromLevelEditor;

    public static void Load(SceneScript prevScene)
    {
        LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
    }
}
