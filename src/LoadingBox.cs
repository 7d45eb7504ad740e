/*
 * Shows a message panel that can be hidden, with an optional close button whose clicks go to a
 * callback the caller assigns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadingBox : MonoBehaviour
{
    /// <summary>
    /// Assigned from code, since it is kept out of serialization.
    /// </summary>
    [NonSerialized]
    public Action onCloseBtn;
    public Image bgImage;
    public TextControl messageText;
    public Button button;

    private void Awake()
    {
        button.onClick.AddListener(OnCloseBtn);
    }

    private void OnCloseBtn()
    {
        // With no callback assigned, a click does nothing.
        if (onCloseBtn != null)
        {
            onCloseBtn();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowMessage(string msg, bool showButton)
    {
        gameObject.SetActive(true);
        messageText.text = msg;
        // The button's visibility is set on every call.
        button.gameObject.SetActive(showButton);
    }

}
