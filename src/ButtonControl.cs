using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonControl : MonoBehaviour
{
    public Button Button
    {
        get { return GetComponent<Button>(); }
    }

    /// <summary>
    /// Replaces the click handler, so a popup shown again doesn't stack handlers.
    /// </summary>
    public void OnClick(Action action)
    {
        Button.onClick.RemoveAllListeners();
        Button.onClick.AddListener(() => action());
    }
}
