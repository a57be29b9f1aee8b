/*
 * Unit checks on small helpers, most of them built without loading a scene: a saved and reset
 * score, a screen size's file name and XML form, a purchase id check and a log wrapper's prefix.
 * The assembly attribute turns off parallel runs, because tests share Play's static lists,
 * PlayerPrefs and the active scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SmallJobsTests
{
    [Fact]
    public void GameDataResetReturnsToTheLastSetScore()
    {
        var data = new GameObject("data").AddComponent<GameData>();
        data.score = 120;
        // SetScore stores 120, so after the score changes to 150, ResetPlayer brings it back to
        // 120.
        data.SetScore();
        data.score = 150;
        data.ResetPlayer();
        Assert.Equal(120, data.score);
    }

    [Fact]
    public void ShotSizeNamesItsFileAndRoundTripsAsXmlAttributes()
    {
        var size = new ShotSize(1920, 1080) { label = "phone" };
        Assert.Equal("1920x1080", size.GetFileNameBase());
        Assert.Equal("(1920,1080)", size.ToString());

        var xml = new XmlSerializer(typeof(ShotSize));
        var text = new StringWriter();
        xml.Serialize(text, size);
        // The serializer writes width, height and label as attributes of one element, and reading
        // them back restores the same file name and label.
        Assert.Contains("width=\"1920\" height=\"1080\" label=\"phone\"", text.ToString());
        var back = (ShotSize)xml.Deserialize(new StringReader(text.ToString()));
        Assert.Equal("1920x1080", back.GetFileNameBase());
        Assert.Equal("phone", back.label);
    }

    [Fact]
    public void PurchaseHandlerAcceptsOnlyTheExactTestSku()
    {
        var handler = new GoogleMobileAdsDemoHandler();
        Assert.True(handler.IsValidPurchase("android.test.purchased"));
        // The match is case sensitive, and null gives false instead of throwing.
        Assert.False(handler.IsValidPurchase("Android.Test.Purchased"));
        Assert.False(handler.IsValidPurchase(null));
    }

    [Fact]
    public void SshDebugTagsEveryLevel()
    {
        var seen = new List<(string, LogType)>();
        Application.LogCallback keep = (message, stack, type) => seen.Add((message, type));
        // The listener is removed in finally so it stops collecting for later tests.
        Application.logMessageReceived += keep;
        try
        {
            SSHDebug.Log("Saved");
            SSHDebug.LogWarning("Slow");
            SSHDebug.LogError("Failed");
        }
        finally { Application.logMessageReceived -= keep; }
        Assert.Equal(new[] { ("[Screenshot Helper] Saved", LogType.Log), ("[Screenshot Helper] Slow", LogType.Warning), ("[Screenshot Helper] Failed", LogType.Error) }, seen);
    }
}
