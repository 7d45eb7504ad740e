/*
 * A carousel of seven reused items placed around a fractional position, currentSelectionf. The
 * integer currentSelection is the slot the list settles on. Dragging moves the float directly. On
 * release the float is rounded into currentSelection, and Update then eases the float toward it.
 * Slot MinStage stands for the gacha entry, id 41.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CharListUI : MonoBehaviour
{
  [System.NonSerialized] public System.Action onSelectionChanged;
  public CharItemOfList item1;
  public CharItemOfList item2;

  [System.NonSerialized] public int MaxStage;
  [System.NonSerialized] public int MinStage;

  List<CharItemOfList> items;

  float scale1, scale2;
  Vector3 centerPos;
  Vector3 deltaPos;

  int currentSelection = 1;
  float currentSelectionf;
  bool dragging;
  bool viewDirty = true;

  static readonly int NumVisibleItems = 7;
  /// <summary>
  /// 3.5 slots on either side of the centre.
  /// </summary>
  static readonly float VisibleDistance = (float)NumVisibleItems/2;

  void Awake()
  {
    scale1 = item1.transform.localScale.x;
    scale2 = item2.transform.localScale.x;
    centerPos = item1.transform.localPosition;
    // scale1 and centerPos come from the centre item; scale2 and the spacing per slot come from
    // its neighbour.
    deltaPos = item2.transform.localPosition - centerPos;

    items = new List<CharItemOfList>();
    items.Capacity = NumVisibleItems;
    items.Add(item1);
    items.Add(item2);

    for(var i=2; i<NumVisibleItems; i++)
    {
      var o = Instantiate(item1.gameObject);
      o.transform.SetParent(item1.transform.parent);
      var item = o.GetComponent<CharItemOfList>();
      items.Add(item);
    }

    currentSelectionf = currentSelection;

    UpdateView();
  }

  void UpdateView()
  {
    // Example: with currentSelectionf at 2.4, firstIndex is ceil(-1.1), which is -1, so the items
    // cover indices -1 to 5 at offsets -3.4 to 2.6.
    int firstIndex = (int)Mathf.Ceil(currentSelectionf - VisibleDistance);
    for( var i=0; i<NumVisibleItems; i++)
    {
      int index = firstIndex + i;
      float deltaToNormalPos = index - currentSelectionf;
      // SmoothStep clamps at 1, so every item one slot or more away gets scale2.
      float f = Mathf.SmoothStep(0, 1, Mathf.Abs(deltaToNormalPos));
      var item = items[i];

      item.transform.localPosition = centerPos + deltaPos*deltaToNormalPos;
      item.transform.localScale    = Vector3.one * Mathf.Lerp(scale1, scale2, f);

      var gachaId = 41;
      if (index == 0)
        item.Show(gachaId, CharListData.HasCharacter(gachaId));
      else if (index > 0 && index <= MaxStage)
        item.Show(index, CharListData.HasCharacter(index));
      else
        item.Hide();
    }
  }

  void Update()
  {
    if(!dragging)
    {
      // stay close normal pos
      var delta = currentSelection - currentSelectionf;
      if(Mathf.Abs(delta) > 0.001f) {
        // Each frame closes 30% of the remaining gap: a gap of 1 becomes 0.7, then 0.49, and so
        // on, until it is under 0.001.
        currentSelectionf += delta * 0.3f;
        viewDirty = true;
      }
    }

    if (viewDirty) {
      viewDirty = false;
      UpdateView();
    }
  }

  public void Drag(float delta)
  {
    dragging = true;

    var oldInt = PositionToInt(currentSelectionf);
    // Dividing by the spacing turns pixels into slot units; subtracting makes a leftward drag move
    // to higher indices.
    currentSelectionf -= delta / deltaPos.x;
    currentSelectionf = LimitStagef(currentSelectionf);

    var newInt = PositionToInt(currentSelectionf);
    if (oldInt != newInt) {
      AudioFx.OnSelectionChanged();
    }

    UpdateView();
  }

  float LimitStagef(float v) {
    return Mathf.Clamp(v, MinStage, MaxStage);
  }
  int LimitStage(int v) {
    return Mathf.Clamp(v, MinStage, MaxStage);
  }

  int PositionToInt(float f) {
    int v = Mathf.RoundToInt(f);
    return LimitStage(v);
  }

  public void EndDrag()
  {
    dragging = false;

    var oldSel = currentSelection;
    currentSelection = PositionToInt(currentSelectionf);

    if(oldSel != currentSelection) {
      viewDirty = true;
      // This is only invoked when the rounded slot actually changes.
      onSelectionChanged();
    }
  }

  public int CurrentSelection
  {
    // MinStage defaults to 0, so slot 0 is reported as id 41.
    get { return currentSelection == MinStage ? 41 : currentSelection; }
    set {
      dragging = false;
      // Any value above MaxStage, including 41, maps to MinStage, so setting 41 and then reading
      // the property gives 41 back.
      if(value > MaxStage) {
        currentSelection = MinStage;
      } else {
        currentSelection = LimitStage(value);
      }
      currentSelectionf = currentSelection;

      viewDirty = true;
      // The call is unconditional, so onSelectionChanged must be assigned before the first set.
      onSelectionChanged();
    }
  }
}
