/*
 * Scene whose escape key loads the main scene through MainScene.Load, passing itself; Start only
 * runs the base SceneScript setup.
 */
using UnityEngine;

public class AdsTestScene : SceneScript
{
    public TextControl entry1Text;
    public ButtonControl entry1LoadBtn;
    public ButtonControl entry1ActionBtn;
    public TextControl entry2Text;
    public ButtonControl entry2LoadBtn;
    public ButtonControl entry2ActionBtn;

    public override void OnEscapeKey()
    {
        MainScene.Load(this);
    }

    protected override void Start()
    {
        base.Start();
    }
}
