using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The palette of the level editor: one item per block type, then the star. Each item is a child
/// made in Awake whose EventTrigger reports drags with the item's index.
/// </summary>
public class ItemListForEdit : MonoBehaviour
{
    public float itemSize = 100;

    [NonSerialized]
    public Action<int, Vector2> onBeginDrag, onDrag, onEndDrag;

    // One item per type but blank, then the star (a blank with the star on it).
    int Count
    {
        get { return BlockTypes.all.Length; }
    }

    void Awake()
    {
        for (int i = 0; i < Count; i++)
        {
            int index = i;
            var item = new GameObject("Item" + i);
            item.transform.SetParent(transform, false);
            item.transform.localPosition = new Vector3(i * itemSize, 0, 0);
            item.AddComponent<Text>().text = BoardMesh.CharOf(GetBlockData(i)).ToString();
            var trigger = item.AddComponent<EventTrigger>();
            UIUtil.AddDelegate(trigger, EventTriggerType.BeginDrag, (BaseEventData e) => onBeginDrag(index, BoardMesh.Pos(e)));
            UIUtil.AddDelegate(trigger, EventTriggerType.Drag, (BaseEventData e) => onDrag(index, BoardMesh.Pos(e)));
            UIUtil.AddDelegate(trigger, EventTriggerType.EndDrag, (BaseEventData e) => onEndDrag(index, BoardMesh.Pos(e)));
        }
    }

    public BlockData GetBlockData(int index)
    {
        if (index < Count - 1)
        {
            return BlockData.CreateFrom(BlockTypes.all[index + 1]);
        }
        BlockData star = BlockData.CreateFrom(BlockTypes.blank);
        star.item = true;
        return star;
    }
}
