/*
 * Sends drag events on this object to the CharListUI. Moves go to Drag and the release goes to
 * EndDrag, which may fire OnSelectionChanged. That handler shows the play button only for owned
 * characters and refreshes the info panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharListControl : MonoBehaviour
{
  public CharListUI charListUI;
  public CharInfoUI charInfoUI;
  public ButtonControl playBtn;

  void Awake()
  {
    UIUtil.AddDelegate(MeshRendererUtil.GetOrAddComponent<EventTrigger>(gameObject), EventTriggerType.Drag, OnDrag);
    UIUtil.AddDelegate(MeshRendererUtil.GetOrAddComponent<EventTrigger>(gameObject), EventTriggerType.EndDrag, OnEndDrag);

    charListUI.onSelectionChanged = OnSelectionChanged;
    playBtn.OnClick(OnPlayBtn);
  }

  void Start()
  {
  }

  void OnDrag(BaseEventData ed)
  {
    var ped = (PointerEventData)ed;
    charListUI.Drag(ped.delta.x);
  }

  void OnEndDrag(BaseEventData ed)
  {
    charListUI.EndDrag();
  }

  void OnSelectionChanged()
  {
    var cid = charListUI.CurrentSelection;

    var hasChar = CharListData.HasCharacter(cid);
    playBtn.gameObject.SetActive(hasChar);

    charInfoUI.Init(cid, hasChar);
  }

  public void Init()
  {
    gameObject.SetActive(true);
    // MaxStage must be set before the selection, because the setter clamps against it; the list
    // uses slot 0 for the gacha entry, id 41.
    charListUI.MaxStage = CharListData.NumCharacters - 1;
    // The setter calls onSelectionChanged, which Awake has already hooked to OnSelectionChanged.
    charListUI.CurrentSelection = CharListData.CurCharacter;
  }

  public void OnPlayBtn()
  {
    var cid = charListUI.CurrentSelection;
    // Checked again here because the button may be clicked while the selection is still changing.
    if(!CharListData.HasCharacter(cid))
      return;

    CharListData.CurCharacter = cid;
    SelectStageScene.Load(SceneScript.Current);
  }
}
