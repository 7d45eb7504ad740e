using UnityEngine;

/// <summary>
/// Root script of every scene: the current scene, its popup canvas and music, and the back key.
/// </summary>
public class SceneScript : MonoBehaviour
{
    public static SceneScript Current { get; private set; }

    public Canvas popupCanvas;

    /// <summary>
    /// The scene's music, set in Awake; empty for none.
    /// </summary>
    protected string bgmPath = string.Empty;

    protected virtual void Awake()
    {
        Current = this;
        // The log is kept from the first scene on.
        _ = LogHistory.Instance;
    }

    protected virtual void Start()
    {
        if (!string.IsNullOrEmpty(bgmPath)) { AudioFx.PlayBgm(bgmPath); }
    }

    protected virtual void Update()
    {
        // The escape key is Android's back key.
        if (Input.GetKeyDown(KeyCode.Escape)) { OnEscapeKey(); }
    }

    protected virtual void OnDestroy()
    {
        if (Current == this) { Current = null; }
    }

    public virtual void OnEscapeKey()
    {
    }
}
