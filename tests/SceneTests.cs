/*
 * Loads every registered scene for ten simulated seconds, expecting no logged errors. It also
 * builds a scene whose TREES children sit on layer 0, to check that a level still starts and
 * counts a kill.
 */
using System.Linq;
using Xunit;

public class SceneTests
{
    public static TheoryData<string> SceneNames()
    {
        // Registering first fills the scene list even before any Play.Load has run.
        Scenes.RegisterAll();
        var data = new TheoryData<string>();
        foreach (var name in UnityEngine.EngineHost.SceneNames) data.Add(name);
        return data;
    }

    [Theory]
    [MemberData(nameof(SceneNames))]
    public void EverySceneLoadsAndPlaysTenSecondsWithNoError(string scene)
    {
        Play.Load(scene);
        Play.Run(10);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ALevelWithNothingToBatchStartsAndCountsItsKills()
    {
        UnityEngine.EngineHost.RegisterScene("NoTrees", () =>
        {
            Scenes.Level(typeof(FirstMap), 1, false);
            // After the level is built, each child of TREES moves to layer 0.
            foreach (UnityEngine.Transform t in UnityEngine.GameObject.Find("TREES").transform) t.gameObject.layer = 0;
        });
        Play.Load("NoTrees");
        Play.Run(2);
        Play.ShootAt(Play.Enemies[0], "Head");
        Assert.Equal(1, Play.Level.kills);
        Assert.Empty(Play.Errors);
    }
}
