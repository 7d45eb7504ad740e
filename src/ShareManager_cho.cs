using UnityEngine;

/// <summary>
/// Sits on the cube popup: shares the game's store link on Facebook, then gives the shared cube.
/// </summary>
public class ShareManager_cho : MonoBehaviour
{
    public void ShareLinktoFB(int cubeId)
    {
        string link = "https://play.google.com/store/apps/details?id=" + CurrentBundleVersion.bundleIdentifier;
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString(link));

        GameData.Instance.SetIsFBShare(true);
        GetComponent<CubePopupCtrl>().Succeeded(cubeId);
    }
}
