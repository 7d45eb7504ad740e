using UnityEngine.Events;
using UnityEngine.EventSystems;

public static class UIUtil
{
  /// <summary>
  /// Adds an entry to the trigger that calls callback on events of that type.
  /// </summary>
  public static void AddDelegate(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> callback)
  {
    var entry = new EventTrigger.Entry();
    entry.eventID = type;
    entry.callback.AddListener(callback);
    trigger.triggers.Add(entry);
  }
}
