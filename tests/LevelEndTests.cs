/*
 * Drives whole levels to their end and checks what follows: the stats panel, the saved progress,
 * and the Game Manager's NextLevel and RestartLevel commands. Each test loads a scene with
 * Play.Load, which clears player prefs, logs and errors and seeds Random with 7. It then advances
 * simulated time with Play.Run and sets level fields to skip ahead. ShootZombiesUntilTheStatsShow
 * is the shared loop that fires at standing zombies until the stats panel turns active. Its cap
 * bounds how long a test can play.
 */
using TMPro;
using UnityEngine;
using Xunit;
using static Play;

public class LevelEndTests
{
    /// <summary>Every half second (up to that many times) shoots each standing zombie in the head, until the stats show.</summary>
    static void ShootZombiesUntilTheStatsShow(int halfSeconds)
    {
        // The panel is checked before each step, so the loop stops on the step after it shows; a
        // cap of 600 allows up to 300 simulated seconds. If the panel never appears the loop just
        // ends and the caller's assertion fails.
        for (int i = 0; i < halfSeconds && !Gm.levelStatsPnl.gameObject.activeSelf; i++)
        {
            Play.Run(0.5f);
            // Each ShootAt can itself run up to 10 simulated seconds while it waits for a clear
            // line, so one pass can last much longer than half a second.
            foreach (var z in Enemies) Play.ShootAt(z, "Head");
        }
    }

    /// <summary>Plays City_Level1 as a player would: starts it, then shoots each zombie in the head as it comes.</summary>
    static void PlayCityLevel1ToItsEnd()
    {
        Play.Load("City_Level1_reduced");
        Play.Send("Game Manager", "StartLevel");
        // Gives the sniper 200 rounds in total, which covers the shots of a long shooting loop.
        GameObject.Find("Player").GetComponent<PlayerShoot>().sniperTotAmmo = 200;
        Camera.main.GetComponent<CameraControl_1>().perlin = 0.3f;
        ShootZombiesUntilTheStatsShow(600);
    }

    [Fact]
    public void ALevelPlayedToItsEndSavesProgressAndShowsTheStats()
    {
        PlayCityLevel1ToItsEnd();
        Assert.True(Gm.levelStatsPnl.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("CityLevelsCompleted"));
        // Reads the text of the named child of the stats panel.
        string Stat(string n) => Gm.levelStatsPnl.Find(n).GetComponent<TextMeshProUGUI>().text;
        var level = Level;
        var gun = GameObject.Find("Player").GetComponent<PlayerShoot>();
        // Minutes take any number of digits and seconds exactly two, as in "3:07".
        Assert.Matches(@"^\d+:\d\d$", Stat("timeN"));
        Assert.Equal(level.kills.ToString(), Stat("killsN"));
        Assert.Equal(gun.shotsFired.ToString(), Stat("shotsN"));
        Assert.Equal(level.hitHead.ToString(), Stat("headshotsN"));
        // Accuracy is hits over shots as a percentage, truncated by the int cast: 45 hits of 60
        // shots gives "75 %", and 2 of 3 gives "66 %".
        Assert.Equal((int)(gun.shotsHit / (float)gun.shotsFired * 100) + " %", Stat("accuracyN"));
        Assert.True(level.kills > 10);
        // The sway was lowered to 0.3 before play, so reading 1 here shows the level's end sets it
        // back.
        Assert.Equal(1f, Camera.main.GetComponent<CameraControl_1>().perlin);
        Assert.Empty(Play.Errors);
    }

    /// <summary>
    /// Each case starts at the final wave of the given stage, and the stage must equal finalStage
    /// at the end, so the given stage is the level's last one.
    /// </summary>
    [Theory]
    [InlineData("ContinuosEnemies", 2)]
    [InlineData("DefenseWalking2", 1)]
    public void ALevelCompletesAfterTheLastWaveOfItsLastStage(string scene, int lastStage)
    {
        Play.Load(scene);
        // A short step lets the level start before its stage and wave are overwritten.
        Play.Run(0.1f);
        Level.stage = lastStage;
        Level.wave = Level.waveFinal;
        ShootZombiesUntilTheStatsShow(200);
        Assert.True(Gm.levelStatsPnl.gameObject.activeSelf);
        Assert.Equal(Level.finalStage, Level.stage);
    }

    [Fact]
    public void TheRoofShootoutStartsWithItsFirstWaveAndEndsAfterItsLoneRushes()
    {
        Play.Load("City_4_roofshootout");
        // After 6 seconds the level is still at stage 1, with no stats shown and no forest
        // progress saved.
        Play.Run(6);
        Assert.Equal(1, Level.stage);
        Assert.False(Gm.levelStatsPnl.gameObject.activeSelf);
        Assert.False(PlayerPrefs.HasKey("ForestLevelsCompleted"));

        // The second load starts from empty prefs again, because Play.Load deletes them.
        Play.Load("City_4_roofshootout");
        Play.Run(0.1f);
        // The large health keeps the player alive through the shooting loop.
        Player.GetComponent<PlayerManager>().health = 100000;
        // Setting stage 4 makes the wave text read "Stage 5" a second later, so the shown number
        // is one above the stage field.
        Level.stage = 4;
        Play.Run(1);
        Assert.Equal("Stage 5", Level.waveTxt.text);
        ShootZombiesUntilTheStatsShow(200);
        Assert.True(Gm.levelStatsPnl.gameObject.activeSelf);
        // The final stage holds just two zombies, and both must be killed before the stats appear.
        Assert.Equal(2, Level.kills);
    }

    [Fact]
    public void NextLevelShowsTheInterstitialAndLoadsTheNextLevelOfItsList()
    {
        Play.Load("City_Level1_reduced");
        Play.Run(0.1f);
        // The interstitial log line and the city loading panel are both expected straight after
        // the message, before any time passes.
        Play.Send("Game Manager", "NextLevel");
        Assert.Contains("Chartboost: interstitial shown at Default", Play.Logs);
        Assert.True(Gm.loadingCity.activeSelf);
        // The next scene must be active within 2.1 seconds.
        Play.Run(2.1f);
        Assert.Equal("City_Level2_rooftop", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void RestartLevelShowsTheInterstitialAndLoadsTheLevelAgain()
    {
        Play.Load("Forest_walking_b_aksolo");
        Play.Run(0.1f);
        // Keeps the old Game Manager component so it can be compared after the reload.
        var before = Gm;
        Play.Send("Game Manager", "RestartLevel");
        Assert.Contains("Chartboost: interstitial shown at Default", Play.Logs);
        Play.Run(0.1f);
        Assert.Equal("Forest_walking_b_aksolo", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Unity's bool conversion of an Object is false once it is destroyed, so the second
        // assertion checks that the old manager is gone, while NotSame shows a new one is found.
        Assert.NotSame(before, Gm);
        Assert.False(before);
    }
}
