using System.Collections.Generic;
using UnityEngine;

/// <summary>Runs the game as the host does, and keeps the errors it logs.</summary>
public static class Play
{
    public static readonly List<string> Errors = new List<string>();
    public static readonly List<string> Logs = new List<string>();
    static bool ready;

    public static void Load(string scene)
    {
        if (!ready)
        {
            ready = true;
            Scenes.RegisterAll();
            System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", System.IO.Path.GetTempFileName());
            Application.logMessageReceived += (message, stack, type) =>
            {
                Logs.Add(message);
                if (type == LogType.Error || type == LogType.Exception) Errors.Add(message + "\n" + stack);
            };
        }
        Time.timeScale = 1;
        PlayerPrefs.DeleteAll();
        Errors.Clear();
        Logs.Clear();
        EngineHost.LoadScene(scene);
    }

    public static void Run(float seconds) => Program.Run(seconds);
    public static void Send(string target, string method, string arg = null) => Program.Send(target, method, arg);
    public static GameObject Find(string name) => Program.Resolve(name);
}
