using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the log messages of the running app, oldest first, for the debug screens. Recording
/// starts with StartRecording or the first use of Instance (every SceneScript's Awake calls
/// StartRecording).
/// </summary>
public class LogHistory {
    public struct Entry {
        public string condition;
    }

    static LogHistory instance;

    List<Entry> entries = new List<Entry>();

    public static LogHistory Instance {
        get {
            StartRecording();
            return instance;
        }
    }

    /// <summary>
    /// Starts listening to Application.logMessageReceived; later calls do nothing.
    /// </summary>
    public static void StartRecording() {
        if (instance == null) {
            instance = new LogHistory();
            Application.logMessageReceived += instance.OnLogMessageReceived;
        }
    }

    public int Count {
        get { return entries.Count; }
    }

    public Entry this[int index] {
        get { return entries[index]; }
    }

    public void Clear() {
        entries.Clear();
    }

    void OnLogMessageReceived(string condition, string stackTrace, LogType type) {
        Entry e;
        e.condition = condition;
        entries.Add(e);
    }
}
