using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The edited board, drawn as text: one line per row (top row first), one character per cell.
/// transform.position is the board's lower-left corner in screen pixels, blockSize the pixels per
/// cell. Pointer events arrive through the EventTrigger on this object.
/// </summary>
[RequireComponent(typeof(EventTrigger))]
public class BoardMesh : MonoBehaviour
{
    public float blockSize = 100;
    public Text cellsText;
    public Text draggingText;

    [NonSerialized]
    public Action<Int2> onClick;
    Action<Int2, Vector2> onBeginDrag, onDrag, onEndDrag;

    int size;
    char[] cells = new char[0];
    Int2 dragStart;

    // Path pieces by the sides they open to (mask as in BlockType); the heavy ones carry a star.
    // Start and goal show an arrow toward their one open side.
    const string Plain = ".╵╶└╷│┌├╴┘─┴┐┤┬┼";
    const string Starred = "*╹╺┗╻┃┏┣╸┛━┻┓┫┳╋";
    const string Start = "?▲▶?▼???◀";
    const string Goal = "?△▷?▽???◁";

    public static char CharOf(BlockData b)
    {
        if (b.type.IsStart) { return Start[b.Sides]; }
        if (b.type.IsGoal) { return Goal[b.Sides]; }
        return (b.item ? Starred : Plain)[b.Sides];
    }

    void Awake()
    {
        var trigger = GetComponent<EventTrigger>();
        UIUtil.AddDelegate(trigger, EventTriggerType.PointerClick, (BaseEventData e) => onClick(CellAt(Pos(e))));
        UIUtil.AddDelegate(trigger, EventTriggerType.BeginDrag, (BaseEventData e) =>
        {
            dragStart = CellAt(Pos(e));
            onBeginDrag(dragStart, Pos(e));
        });
        UIUtil.AddDelegate(trigger, EventTriggerType.Drag, (BaseEventData e) => onDrag(dragStart, Pos(e)));
        UIUtil.AddDelegate(trigger, EventTriggerType.EndDrag, (BaseEventData e) => onEndDrag(dragStart, Pos(e)));
        HideDragging();
    }

    // The screen position of a pointer event.
    public static Vector2 Pos(BaseEventData e)
    {
        return ((PointerEventData)e).position;
    }

    Int2 CellAt(Vector2 screenPos)
    {
        Vector2 p = ScreenToLocalPos(screenPos) / BlockSizeInScreen;
        return new Int2(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y));
    }

    public void OnDrag(Action<Int2, Vector2> begin, Action<Int2, Vector2> drag, Action<Int2, Vector2> end)
    {
        onBeginDrag = begin;
        onDrag = drag;
        onEndDrag = end;
    }

    public int BoardSize
    {
        get { return size; }
        set
        {
            size = value;
            cells = new string(Plain[0], size * size).ToCharArray();
            Redraw();
        }
    }

    public void SetBlock(Int2 pos, BlockData block)
    {
        cells[pos.y * size + pos.x] = CharOf(block);
        Redraw();
    }

    void Redraw()
    {
        var sb = new StringBuilder();
        for (int y = size - 1; y >= 0; y--)
        {
            sb.Append(cells, y * size, size);
            if (y > 0) { sb.Append('\n'); }
        }
        cellsText.text = sb.ToString();
    }

    public Vector2 ScreenToLocalPos(Vector2 screenPos)
    {
        return screenPos - (Vector2)transform.position;
    }

    public float BlockSizeInScreen
    {
        get { return blockSize; }
    }

    public void ShowDraggingAt(BlockData block, Vector2 posInCells, Vector2 offset, float z)
    {
        draggingText.gameObject.SetActive(true);
        draggingText.text = CharOf(block).ToString();
        Vector2 p = (posInCells + offset) * blockSize;
        draggingText.transform.localPosition = new Vector3(p.x, p.y, z);
    }

    public void HideDragging()
    {
        draggingText.gameObject.SetActive(false);
    }
}
