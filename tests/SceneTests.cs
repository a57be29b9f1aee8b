using System.Linq;
using Xunit;

public class SceneTests
{
    public static TheoryData<string> SceneNames()
    {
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
}
