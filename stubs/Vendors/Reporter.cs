// Stand-in for the in-game log viewer (Reporter): keeps the log lines the game writes and draws them; with no screen
// here, a draw writes the lines that are new since the last draw.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public readonly List<string> logs = new List<string>();
    int drawn;

    void OnEnable() => Application.logMessageReceived += Keep;
    void OnDisable() => Application.logMessageReceived -= Keep;
    void Keep(string condition, string stackTrace, LogType type) => logs.Add(type + ": " + condition);

    public void OnGUIDraw()
    {
        var fresh = logs.GetRange(drawn, logs.Count - drawn);
        drawn = logs.Count;
        foreach (var line in fresh) Console.WriteLine("[Reporter] " + line);
    }
}
