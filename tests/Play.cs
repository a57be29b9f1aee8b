using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Runs the game as the host does, and keeps the errors it logs.</summary>
public static class Play
{
    public static readonly List<string> Errors = new List<string>();
    public static readonly List<string> Logs = new List<string>();
    static bool ready;

    public static void Load(string scene, System.Action prepare = null, bool freshPrefs = true)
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
        UnityEngine.Random.InitState(7);
        EngineHost.QuitRequested = false;
        if (freshPrefs) PlayerPrefs.DeleteAll();
        Errors.Clear();
        Logs.Clear();
        prepare?.Invoke();
        EngineHost.LoadScene(scene);
    }

    public static void Run(float seconds) => Program.Run(seconds);
    public static void Send(string target, string method, string arg = null) => Program.Send(target, method, arg);
    public static GameObject Find(string name) => Program.Resolve(name);
    public static LEVELCNTRL Level => GameObject.Find("Game Manager").GetComponent<LEVELCNTRL>();
    public static GameManager Gm => GameObject.Find("Game Manager").GetComponent<GameManager>();
    public static Transform Player => GameObject.Find("Player").transform;
    /// <summary>The zombies that the level has sent and that still stand.</summary>
    public static List<GameObject> Enemies => Level.enemiesList.Where(e => e && e.activeInHierarchy).ToList();

    /// <summary>The killer code of each enemy death from now on.</summary>
    public static List<int> KillCodes()
    {
        var codes = new List<int>();
        RelayEvents.EnemyRemoved += (e, t, killer) => codes.Add(killer);
        return codes;
    }

    /// <summary>Aims at a part of the zombie and fires, waiting (up to 10 s) until nothing stands in the way.</summary>
    public static void ShootAt(GameObject zombie, string part)
    {
        var target = zombie.transform.Find(part).gameObject.GetInstanceID().ToString();
        for (int i = 0; i < 100; i++)
        {
            Program.Aim(target);
            var cam = Camera.main.transform;
            if (Physics.Raycast(cam.position, cam.forward, out var hit) && hit.transform.root == zombie.transform) break;
            Run(0.1f);
        }
        Send("Player", "Shoot");
    }
}
