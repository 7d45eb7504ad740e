/// <summary>
/// Gacha scene script; Load goes through LoadingScene on the caller's popup canvas.
/// </summary>
public class GachaScene : SceneScript
{
    public static readonly string sceneName = "Gacha";

    public static void Load(SceneScript prevScene)
    {
        LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
    }
}
