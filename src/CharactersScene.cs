/*
 * The character collection scene: shows the star and character counts, starts the character list,
 * and shows the gacha button only while something is left to draw. Escape runs a one-shot back
 * action if Load stored one, and otherwise goes to the main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharactersScene : SceneScript
{
  public static readonly string sceneName = "Characters";

  public TextControl starCountText;
  public TextControl charCountText;
  public CharListControl charList;
  public ButtonControl gachaBtn;

  /// <summary>
  /// Static so that it survives the scene load started in Load.
  /// </summary>
  static System.Action<SceneScript> backAction;

  public static void Load(SceneScript prevScene, System.Action<SceneScript> backAction)
  {
    CharactersScene.backAction = backAction;
    LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
  }

  public static void LoadFromSubScene(SceneScript prevScene)
  {
    // backAction is left as it was, so an action stored earlier still applies.
    LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
  }

  protected override void Awake()
  {
    base.Awake();

    bgmPath = "bgm/bgm";

		gachaBtn.OnClick(OnGetCubeBtn);
  }

  protected override void Start()
  {
    base.Start();

    AnalyticsUtil.OnStartScene(sceneName);

    UpdateView();
  }

  public void UpdateView()
  {
    UpdateUI();
    charList.Init ();
  }

  void UpdateUI()
  {
    var starCount = LevelPlayData.GetNumStarsCollected();
    starCountText.number = starCount;
		// The total is shown in a smaller rich-text size after the collected count.
		charCountText.text = string.Format("{0}<size=30>/{1}</size>", 
				CharListData.GetNumCharactersCollected(), CharListData.NumCharacters);

    var leftGachaCount = CharListData.GetGachables(null);
    gachaBtn.gameObject.SetActive(leftGachaCount > 0);
  }

  public override void OnEscapeKey()
  {
    UnityEngine.Debug.Log("CharactersScene.OnEscapeKey..");
    if (backAction != null) {
      var b = backAction;
      // Cleared before the call, so a second escape goes to the main scene.
      backAction = null;
      b(this);
    } else {
      MainScene.Load(this);
    }
  }

  public void OnGetCubeBtn()
  {
    GachaScene.Load(this);
  }
}
