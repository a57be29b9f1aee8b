/*
 * Each test loads a scene with Play.Load, then alternates simulated input or sent messages with
 * Play.Run, and asserts on scene objects, Time, PlayerPrefs and log output. Together the tests
 * cover pausing and the menu buttons, hiding the trees, looking around by touch, the touchpad and
 * zoom, and interstitial ads. Several checks depend on the stubs: SceneManager.LoadScene only
 * requests a load, touchpad drags are scaled by the pad's sensitivity, and the Ads stub loads an
 * interstitial at once.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class ControlTests
{

    [Fact]
    public void PauseStopsGameTimeAndEachResumeBringsItBack()
    {
        Play.Load("OpenSurvival");
        Play.Run(0.1f);
        Play.Send("Game Manager", "PauseGame");
        Assert.True(Gm.pausemenu.activeSelf);
        // Time.Advance adds dt times timeScale, so if pause sets timeScale to 0, a whole second of
        // running moves Time.time by less than the 0.001 tolerance.
        float before = Time.time;
        Play.Run(1);
        Assert.True(Time.time - before < 0.001f);
        Play.Send("Game Manager", "ResumeGame");
        Assert.False(Gm.pausemenu.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // The second pause is resumed through the PauseMenu object rather than Game Manager, so
        // both ResumeGame handlers must restore the menu and timeScale.
        Play.Send("Game Manager", "PauseGame");
        Play.Send("PauseMenu", "ResumeGame");
        Assert.False(Gm.pausemenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// Each row pauses, presses one button and expects timeScale back at 1 at once; the scene check
    /// comes only after another run, because SceneManager.LoadScene queues the load instead of
    /// switching immediately.
    /// </summary>
    [Theory]
    [InlineData("PauseMenu", "MainManu", "menu")]
    [InlineData("Game Manager", "MainMenu", "MAIN")]
    [InlineData("Game Manager", "RestartLevel", "OpenSurvival")]
    public void TheMenuButtonsOfALevelRestoreTimeAndLoadTheirMenu(string target, string method, string scene)
    {
        Play.Load("OpenSurvival");
        Play.Run(0.1f);
        Play.Send("Game Manager", "PauseGame");
        Play.Send(target, method);
        Assert.Equal(1, Time.timeScale);
        Play.Run(0.1f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HideTreesHidesAndShowsEveryTree()
    {
        Play.Load("OpenSurvival");
        // The string is the active state every child of TREES should end in: "false" hides them
        // all and "true" brings them all back.
        Play.Send("Game Manager", "HideTrees", "false");
        var trees = GameObject.Find("TREES").transform;
        Assert.All(trees.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
        Play.Send("Game Manager", "HideTrees", "true");
        Assert.All(trees.Cast<Transform>(), t => Assert.True(t.gameObject.activeSelf));
    }

    [Fact]
    public void AFingerDraggedOnTheLookAreaTurnsThePlayerAndLiftingOneKeepsTheWatchedFingerRight()
    {
        Play.Load("OpenSurvival");
        Play.Run(0.1f);
        // The expectations pin the results for these inputs: a sensitivity of 2 gives a
        // rotateSpeed of 60, and a slerp of 0.5 gives a slerpSpeed of 10.
        Play.Send("LookArea", "ChangeSens", "2");
        Play.Send("LookArea", "ChangeSlerp", "0.5");
        var look = GameObject.Find("LookArea").GetComponent<touchCntrl>();
        Assert.Equal(60, look.rotateSpeed);
        Assert.Equal(10, look.slerpSpeed);

        // With two fingers down in the same frame, the second one, id 1, is expected to be the one
        // watched.
        Program.Touch(0, "began", 500, 500);
        Program.Touch(1, "began", 900, 500);
        Play.Run(1 / 30f);
        Assert.Equal(1, look.touch2Watch);
        // Lifting finger 0 while finger 1 moves 10 pixels should reset the watched value to 0 and
        // still turn the player by 1 to 20 degrees of yaw.
        Program.Touch(0, "ended", 500, 500);
        Program.Touch(1, "moved", 910, 500);
        Play.Run(1 / 30f);
        Assert.Equal(0, look.touch2Watch);
        float yaw = Player.eulerAngles.y;
        Assert.InRange(yaw, 1f, 20f);
        // A further 10-pixel move by the same finger must keep turning the player the same way.
        Program.Touch(1, "moved", 920, 500);
        Play.Run(1 / 30f);
        Assert.True(Player.eulerAngles.y > yaw);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ADragOnTheTouchpadTurnsThePlayerLessWithTheZoomUpAndClampsItsPitch()
    {
        Play.Load("OpenSurvival");
        Play.Run(0.1f);
        // The pad's sensitivity is 4.
        for (int i = 0; i < 10; i++)
        {
            // The pad multiplies each drag by its sensitivity of 4, so every frame passes (3,
            // -50). Ten frames total 30 across and -500 down, so the expected yaw is just under 30
            // while the pitch is held at 80.
            Program.Pad(0.75f, -12.5f);
            Play.Run(1 / 30f);
        }
        Assert.InRange(Player.eulerAngles.x, 79.9f, 80.01f);
        Assert.InRange(Player.eulerAngles.y, 28f, 30f);

        float yaw = Player.eulerAngles.y;
        Program.Pad(5, 0);
        Play.Run(1 / 30f);
        float free = Player.eulerAngles.y - yaw;
        // With zoom set to 4, the same 5-unit drag must turn the player at least 0.1 degrees but
        // no more than half the unzoomed turn.
        Program.Slide("ZoomSlider", 4);
        yaw = Player.eulerAngles.y;
        Program.Pad(5, 0);
        Play.Run(1 / 30f);
        Assert.InRange(Player.eulerAngles.y - yaw, 0.1f, free / 2);
    }

    [Fact]
    public void ZoomBringsUpTheScopeNarrowsTheViewAndLowersTheSensitivity()
    {
        // The callback seeds a saved sensitivity of 6, which the slider and the pad are both
        // expected to pick up.
        Play.Load("OpenSurvival", () => PlayerPrefs.SetFloat("sensitivity", 6));
        Play.Run(0.1f);
        var zoom = GameObject.Find("Zoom").GetComponent<Zoom>();
        var pad = GameObject.Find("Touchpad0").GetComponent<TouchControlsKit.TCKTouchpad>();
        var sway = Camera.main.GetComponent<CameraControl_1>();
        Assert.Equal(6, zoom._sensSlider.value);
        Assert.Equal(6, pad.sensitivity);

        // At a zoom of 3 the scope and its two crosses appear, the field of view drops to 20, and
        // the pad sensitivity becomes 2, which matches the saved 6 divided by the zoom of 3.
        Program.Slide("ZoomSlider", 3);
        Assert.True(zoom.scopeModel.activeSelf && sway.scopeOn);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("scopeCross").Length);
        Assert.Equal(1 / 3.5f, sway.perlin, 4);
        Assert.Equal(20, Camera.main.fieldOfView);
        Assert.Equal(2, pad.sensitivity);

        // Zoom 1 undoes every change: no scope, a field of view of 60, the sway factor back to 1,
        // and the full sensitivity of 6.
        Program.Slide("ZoomSlider", 1);
        Assert.False(zoom.scopeModel.activeSelf || sway.scopeOn);
        Assert.Equal(60, Camera.main.fieldOfView);
        Assert.Equal(1, sway.perlin, 4);
        Assert.Equal(6, pad.sensitivity);

        // The reload keeps the prefs file, so a pad starting at 8 shows that the slider's value
        // reached PlayerPrefs, which the stub writes to disk on every set.
        Program.Slide("SensSlider", 8);
        Play.Load("OpenSurvival", freshPrefs: false);
        Assert.Equal(8, GameObject.Find("Touchpad0").GetComponent<TouchControlsKit.TCKTouchpad>().sensitivity);
    }

    [Fact]
    public void InterstitialsLoadAndShowOnceAndNoPurchaseIsGranted()
    {
        Play.Load("MAIN");
        var ads = GameObject.Find("Game Manager").GetComponent<GoogleMobileAdsDemoScript>();
        // LoadAd in the Ads stub raises AdLoaded before it returns, so the loaded message is
        // already in the log without running a frame.
        ads.RequestInterstitial();
        Assert.Contains("HandleInterstitialLoaded event received.", Play.Logs);
        // Show clears the loaded flag, so the first call shows and closes the ad, and the second
        // finds nothing to show.
        Assert.True(ads.ShowInterstitial());
        Assert.Contains("HandleInterstitialClosed event received", Play.Logs);
        Assert.False(ads.ShowInterstitial());
        // The private static outputMessage is read by reflection; it must stay empty because the
        // purchase handler is never called.
        var message = typeof(GoogleMobileAdsDemoScript).GetField("outputMessage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        Assert.Equal(string.Empty, message.GetValue(null));
    }
}
