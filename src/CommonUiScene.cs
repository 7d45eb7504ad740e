/*
 * Scene script with debug buttons. One shows a loading popup keyed "LoadingPopup" with 5f as its
 * last argument, and one hides it by the same key. Another opens the log viewer on the scene's
 * popup canvas and logs a random number.
 */
using UnityEngine;

public class CommonUiScene : SceneScript
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }
       
    protected override void Update()
    {
        base.Update();
    }

    public void OnShowLoadingPopup()
    {
        LoadingPopup.Show("LoadingPopup", string.Empty, 5f);
    }

    public void OnHideLoadingPopup()
    {
        LoadingPopup.Hide("LoadingPopup");
    }

    public void OnShareScreenshotBtn()
    {
        
    }

    public void OnLogsBtn()  // Debug 
    {
        LogViewPopup.Show(this.popupCanvas);
        Debug.Log("OnLogsBtn " + UnityEngine.Random.Range(0, 100));
    }


}
