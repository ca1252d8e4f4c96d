using System.Collections.Generic;
using Garnodor.Analytics;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
    [Fact]
    public void ABTestScalesItsDrawIntoGroupsAndKeepsIt()
    {
        PlayerPrefs.DeleteAll();
        // A draw saved in advance is used instead of a fresh one. The same 0.3 must give group 2
        // with a first argument of 0.5 and group 0 with 0.2.
        PlayerPrefs.SetFloat("abr_scaled", 0.3f);
        Assert.Equal(2, new ABTest(0.5f, "scaled", 2).GroupID);
        Assert.Equal(0, new ABTest(0.2f, "scaled", 2).GroupID);

        // "abr_kept" has no saved draw, so this construction stores one. A second construction
        // must reuse it, giving the same group and leaving the saved value unchanged.
        var group = new ABTest(1f, "kept", 3).GroupID;
        var draw = PlayerPrefs.GetFloat("abr_kept", -1);
        Assert.InRange(group, 1, 3);
        Assert.Equal(group, new ABTest(1f, "kept", 3).GroupID);
        Assert.Equal(draw, PlayerPrefs.GetFloat("abr_kept", -1));
    }

    [Fact]
    public void BuildFillsTheAppAndDeviceAndStartsAnalytics()
    {
        Play.Launch();
        string received = null;
        Analytics.AdvertisingIDReceived += id => received = id;

        Analytics.Builder.SetLogLevel(LogLevel.DEBUG).SetAbTests(new List<ABTest> { new ABTest(1f, "everyone", 1) }).Build();

        // The init line joins the app identifier, version, device id and the names of the tests
        // passed to SetAbTests.
        Assert.Contains("Analytics init: " + Application.identifier + " " + Application.version + ", device " + SystemInfo.deviceUniqueIdentifier + ", A/B tests: everyone", Play.Log);
        // The stub runs the advertising callback inside Build, so the event has fired by this
        // point.
        Assert.NotNull(received);
        Assert.Equal(1, Analytics.GetGroupForABTest("everyone"));
        Assert.Equal(0, Analytics.GetGroupForABTest("missing"));

        // After a relaunch, a Build with no settings must not log the init line again.
        Play.Launch();
        Analytics.Builder.Build();
        Assert.DoesNotContain("Analytics init", Play.Log);
    }

    [Fact]
    public void DemoLogsItsGroupsAndButtons()
    {
        Play.Launch();
        Program.Main(new[] { "demo", "SetUserProperty", "AB Grubu", "Log Sample Event" });

        // After the init line and one more line, each of the five tests must print its group as 0
        // or 1 on its own line.
        Assert.Matches("A/B tests: a, b, c, d, e\n.*\n([01]\n){5}", Play.Log);
        Assert.Contains("Analytics user property d = saf", Play.Log);
        Assert.Contains("Analytics event ButtonClicked {Screen: demo, Button: abtestbutton}", Play.Log);
        Assert.Contains("Analytics event SampleEvent", Play.Log);
        // The IDFA line must repeat the id that was logged after "Advertising ID Received: ".
        Assert.Contains("IDFA: " + Play.Log.Split("Advertising ID Received: ")[1].Split('\n')[0], Play.Log);
    }
}
