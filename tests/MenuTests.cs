/*
 * Checks the menu scenes and the Game Manager's menu commands. It covers the main menu's first
 * load, the return from a level, the city map lock, starting a level, the ad calls, quitting from
 * four scenes, the level select and the log reporter. Play.Load wipes player prefs and then runs
 * an optional prepare action before the scene loads, so a test sets its saved progress in that
 * action. Tests send messages by object and method name, step simulated time, and then read scene
 * names, animator flags and logs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Read fresh at each use, since the active scene changes during a test.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void TheMainMenuSeedsProgressSendsAZombieOffAndRequestsTheBanner()
    {
        Play.Load("MAIN");
        // Prefs start empty, so a value of 1 straight after loading shows the menu writes it when
        // it loads.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCompleted"));
        Play.Run(1);
        Assert.Contains("HandleAdLoaded event received.", Play.Logs);
        // Assert.Single fails unless there is exactly one AIScript in the scene, and it returns
        // that one.
        var zombie = (AIScript)Assert.Single(Object.FindObjectsOfType(typeof(AIScript)));
        var start = zombie.transform.position;
        Play.Run(2);
        Assert.NotEqual(start, zombie.transform.position);
        // The menu zombie is expected at twice its size on every axis.
        Assert.Equal(new Vector3(2, 2, 2), zombie.transform.localScale);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void BackFromALevelTheMainMenuGoesStraightToTheLevelSelect()
    {
        Play.Load("OpenSurvival");
        Play.Run(0.1f);
        Play.Send("Game Manager", "MainMenu");
        Play.Run(0.1f);
        Assert.Equal("MAIN", Scene);
        // Both the camera and the UI animators must be sent to the level list, and pressPlay must
        // be cleared.
        Assert.True(GameObject.Find("Main Camera").GetComponent<Animator>().GetBool("toLevels"));
        Assert.True(GameObject.Find("Menu UI").GetComponent<Animator>().GetBool("toLevels"));
        Assert.False(ApplicationModel.pressPlay);
    }

    [Fact]
    public void TheCityMapUnlocksOnlyOnceTenForestLevelsAreDone()
    {
        // The prepare action runs before the scene loads, so the menu reads 9 at its start; 9
        // keeps the lock and 10 removes it.
        Play.Load("MAIN", () => PlayerPrefs.SetInt("ForestLevelsCompleted", 9));
        // GameObject.Find gives null for a missing or inactive object, and Unity's bool conversion
        // turns that into false, so this checks whether an active Lock exists.
        Assert.True(GameObject.Find("Lock"));
        Assert.False(GameObject.Find("CityMap").GetComponent<Button>().interactable);

        Play.Load("MAIN", () => PlayerPrefs.SetInt("ForestLevelsCompleted", 10));
        Assert.False(GameObject.Find("Lock"));
        Assert.True(GameObject.Find("CityMap").GetComponent<Button>().interactable);
        Assert.True(GameObject.Find("MapFlash").GetComponent<Animator>().GetBool("flashMap"));
    }

    [Fact]
    public void StartGameLoadsTheLevelBehindItsLoadingPanel()
    {
        Play.Load("MAIN");
        Play.Send("Game Manager", "StartGame", "Forest_First1_NEW");
        var loading = Play.Gm.loadingForest;
        // Steps one frame at a time, at most 30 frames or one second, until the forest loading
        // panel shows; the scene must still be MAIN then and switch one frame later.
        for (int i = 0; i < 30 && !loading.activeSelf; i++) Play.Run(1 / 30f);
        Assert.True(loading.activeSelf);
        Assert.Equal("MAIN", Scene);
        Play.Run(1 / 30f);
        Assert.Equal("Forest_First1_NEW", Scene);
    }

    [Fact]
    public void RateGameShowsTheMoreAppsAd()
    {
        Play.Load("MAIN");
        Play.Run(0.1f);
        Play.Send("Game Manager", "RateGame");
        Assert.Contains("Chartboost: more apps shown at Default", Play.Logs);
    }

    [Theory]
    [InlineData("MAIN", "Game Manager", "Exit")]
    [InlineData("menu", "Menu", "ExitGame")]
    [InlineData("nguii", "Menus", "OnExitGame")]
    [InlineData("Forest_First1_NEW", "PauseMenu", "ExitGame")]
    public void ExitQuitsTheGame(string scene, string target, string method)
    {
        Play.Load(scene);
        Play.Run(0.1f);
        // The target is switched on first, so the message reaches it even if the scene starts with
        // it inactive.
        Play.Find(target).SetActive(true);
        Play.Send(target, method);
        // The quit is expected within 0.3 seconds, not at once.
        Play.Run(0.3f);
        // Play.Load resets QuitRequested, so true here comes from this exit call.
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void TheLevelSelectOpensThePlayMenuGoesBackAndUnlocksUpToTheSavedProgress()
    {
        Play.Load("nguii", () => PlayerPrefs.SetInt("LevelsCompleted", 2));
        Play.Run(0.1f);
        // With 2 levels saved, the objects tagged locked are expected under parents named 3 and 4,
        // in that order.
        Assert.Equal(new[] { "3", "4" }, EngineHost.SceneObjects().Where(g => g.CompareTag("locked")).Select(g => g.transform.parent.name));
        Assert.False(Play.Find("PlayMenu").activeSelf);
        Play.Send("Menus", "OnPlayMenuClick");
        Assert.True(Play.Find("PlayMenu").activeSelf);
        Assert.False(Play.Find("MainMenu").activeSelf);
        Play.Send("Menus", "OnBackBtnClick");
        Assert.False(Play.Find("PlayMenu").activeSelf);
        Assert.True(Play.Find("MainMenu").activeSelf);
    }

    [Fact]
    public void FirstMenuStartsTheLevelSelect()
    {
        Play.Load("menu");
        Play.Send("Menu", "StartGame");
        Play.Run(0.1f);
        Assert.Equal("nguii", Scene);
    }

    [Fact]
    public void TheReporterShowsTheGamesLogLines()
    {
        Play.Load("menu");
        var output = new System.IO.StringWriter();
        var console = System.Console.Out;
        // Console output is redirected for the run and restored in finally, so later tests write
        // to the real console even if the run throws.
        System.Console.SetOut(output);
        try
        {
            Debug.Log("a line of the game");
            Play.Run(0.1f);
        }
        finally { System.Console.SetOut(console); }
        // The reporter echoes each log line with the prefix "[Reporter] Log: ".
        Assert.Contains("[Reporter] Log: a line of the game", output.ToString());
    }
}
