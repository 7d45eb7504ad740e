/*
 * Collects every message Unity reports through Application.logMessageReceived into one list, made
 * on first use of Instance and never unsubscribed, so entries pile up until Clear. Readers index
 * it by position, from 0 to Count - 1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every log line reported since the first touch (SceneScript touches it when the first scene wakes).
/// </summary>
public class LogHistory
{
    public class Entry
    {
        public string condition;
        public string stackTrace;
        public LogType type;
    }

    private static LogHistory _instance;

    public static LogHistory Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LogHistory();
            }
            return _instance;
        }
    }

    private List<Entry> entries = new List<Entry>();

    private LogHistory()
    {
        Application.logMessageReceived += OnLogMessage;
    }

    private void OnLogMessage(string condition, string stackTrace, LogType type)
    {
        // Entries stay in arrival order, oldest at index 0.
        entries.Add(new Entry { condition = condition, stackTrace = stackTrace, type = type });
    }

    public int Count
    {
        get { return entries.Count; }
    }

    public Entry this[int i]
    {
        get { return entries[i]; }
    }

    public void Clear()
    {
        entries.Clear();
    }
}
