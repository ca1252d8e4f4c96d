/*
 * Drives the game frame by frame through Host and Play, then checks component fields and the
 * console log. Most tests start from Play.Level, which clears prefs, fixes the CharacterSpeed draw
 * and starts level 1. Others relaunch with Play.Launch or build an empty scene. Log assertions
 * match exact event names and field order, so changing either breaks them.
 */
using System;
using System.Text.RegularExpressions;
using com.adjust.sdk;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    [Fact]
    public void FirstLaunchOpensTheMenuAndLaterOnesResume()
    {
        PlayerPrefs.DeleteAll();
        Play.Launch();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(ApplicationController.instance.vibrationEnabled);
        Assert.Equal(30, AdManager.instance.interstitialInterval);
        // These two values must outlive the relaunch below: lastPassedLevel 2 makes the game open
        // scene 3, and vibration stays off.
        ApplicationController.instance.lastPassedLevel = 2;
        ApplicationController.instance.vibrationEnabled = false;

        Play.Launch();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.False(ApplicationController.instance.vibrationEnabled);
        // The press is read through Input.GetButtonDown during the next frame, and
        // Application.Quit then sets Host.quit.
        Host.Press("Cancel");
        Host.Frame();
        Assert.True(Host.quit);
    }

    [Fact]
    public void ReachingTheFinishPassesTheLevel()
    {
        // Uses a draw of 0.7 instead of Play's default 0.3, so the CharacterSpeed group differs
        // from the other tests.
        var character = Play.Level(.7f);
        Assert.Equal(5, character.moveSpeed);

        Play.Until(() => character.animator.trigger == "Dance");
        Assert.Equal(15, character.moveSpeed);
        Assert.Equal(1, ApplicationController.instance.lastPassedLevel);
        // Progress is only checked to be near full when the Dance trigger fires, not exactly 1.
        Assert.InRange(UIController.instance.progressBar.fillAmount, .9f, 1);
        Assert.Contains("LevelStarted {Level: 1}", Play.Log);
        Assert.Contains("LevelSucceeded {ContinueUsed: 0, Level: 1}", Play.Log);
        Assert.Contains("AdDisplayed {AdType: Interstitial, Placement: EndGame}", Play.Log);
    }

    [Fact]
    public void TouchingAnItemFailsAndContinueComesBack()
    {
        var character = Play.Level();
        // The item is placed on the character's path just ahead of the start, so it is hit and the
        // Failed trigger follows.
        var item = Program.Item(new Vector3(0, .5f, 2));
        Play.Until(() => character.animator.trigger == "Failed");
        Assert.Contains("LevelFailed {Progress: ", Play.Log);

        var z = character.transform.position.z;
        GameController.instance.Continue();
        // Continue moves the character back 15 units along z from where it failed.
        Assert.Equal(z - 15, character.transform.position.z);
        // The item is removed so that the resumed run can reach the finish; ContinueUsed then
        // reads 1.
        item.SetActive(false);
        Play.Until(() => character.animator.trigger == "Dance");
        Assert.Contains("LevelResumed {Progress: ", Play.Log);
        Assert.Contains("LevelSucceeded {ContinueUsed: 1, Level: 1}", Play.Log);
    }

    [Fact]
    public void CharacterPastMaxXTurnsBackKeepsTheVacuumAheadAndStopsOnAFail()
    {
        var character = Play.Level();
        // The 36 frames let the character get moving before it is pushed one unit past maxX.
        Play.Frames(36);
        character.transform.position = new Vector3(character.maxX + 1, 0, character.transform.position.z);
        var heading = character.transform.localRotation.y;
        // Quaternion.Euler in the stub keeps w >= 0, so a positive y means the character is turned
        // right.
        Assert.True(heading > 0);

        Play.Frames(10);
        Assert.True(character.transform.localRotation.y < heading);
        // The vacuum must stay 6 units ahead along z, compared to 3 decimal places.
        Assert.Equal(6, character.vacuum.transform.position.z - character.transform.position.z, 3);

        GameController.instance.LevelFailed();
        // The 70 frames let the turn settle after the fail; over the next 120 frames the heading
        // must not change.
        Play.Frames(70);
        heading = character.transform.localRotation.y;
        Play.Frames(120);
        Assert.Equal(heading, character.transform.localRotation.y);
    }

    [Fact]
    public void VacuumPullsAnItemToItsMouthAndCollectsIt()
    {
        Play.Level();
        var item = Program.Item(new Vector3(2.5f, .5f, 12));
        Play.Until(() => !item.activeSelf);
        Assert.False(item.activeSelf);
        // Collecting the item must vibrate, and the stub's Vibrate logs this line.
        Assert.Contains("Handheld vibrates", Play.Log);

        var leaving = Program.Item(GameController.instance.character.vacuum.transform.position + new Vector3(2, 0, 2));
        var body = leaving.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0, 0, 20);
        Host.Frame();
        // Moving the item far from the vacuum's mouth between frames tests how its velocity is
        // handled once it is out of reach.
        leaving.transform.position = new Vector3(10, .5f, 10);
        Host.Frame();
        Assert.Equal(1, body.velocity.z);
    }

    [Fact]
    public void InterstitialsKeepTheirIntervalAndBannersAreLogged()
    {
        Play.Level();
        AdManager.instance.ShowInterstitial();
        AdManager.instance.ShowInterstitial();
        AdManager.instance.BannerClicked();

        // The second call falls within the interval, so only one interstitial is requested.
        Assert.Single(Regex.Matches(Play.Log, "AdRequested \\{AdType: Interstitial"));
        Assert.Contains("AdDisplayed {AdType: Banner, Placement: Menu}", Play.Log);
        Assert.Contains("Analytics event BannerClicked", Play.Log);
    }

    [Fact]
    public void AttributionAndDeferredDeeplinkReachAnalytics()
    {
        PlayerPrefs.DeleteAll();
        // The deep link is URL-escaped so that its own & does not split the install link's query.
        // Its repeated promo key must reach analytics joined as "a,b".
        Adjust.installLink = "https://install.example/?network=Ads&campaign=spring&deep_link=" + Uri.EscapeDataString("game://open?promo=a&promo=b");
        Play.Launch();
        Host.Frame();

        // Only network and campaign appear in the link; every other attribution field must log as
        // empty.
        Assert.Contains("AdjustAttribution {adid: , network: Ads, adgroup: , campaign: spring, creative: , clickLabel: , trackerName: , trackerToken: }", Play.Log);
        Assert.Contains("DeepLinkReceived {promo: a,b}", Play.Log);
    }

    [Fact]
    public void CameraFollowsZoomsAndShakes()
    {
        var character = Play.Level();
        var camera = CameraController.instance;
        Play.Frames(120);
        // After 120 frames the camera must be within 1.5 units behind the character's z plus its
        // addition offset.
        Assert.InRange(camera.transform.position.z - (character.transform.position.z + camera.addition.z), -1.5f, 0);

        camera.Zoom();
        // Zoom divides followSmooth by 3 (5 becomes 5/3), and UnZoom restores 5, compared to 4
        // decimal places.
        Assert.Equal(5 / 3f, camera.followSmooth, 4);
        camera.UnZoom();
        Assert.Equal(5, camera.followSmooth, 4);

        var x = camera.transform.position.x;
        camera.Shake();
        Assert.NotEqual(x, camera.transform.position.x);
    }

    [Fact]
    public void ComboCircleFillsAndFades()
    {
        // An empty scene builder leaves only the circle made here. The first frame lets its
        // components start before SetCombo.
        Host.buildScene = index => { };
        Host.Launch();
        var circle = new GameObject("ComboCircle");
        var image = circle.AddComponent<Image>();
        var combo = circle.AddComponent<ComboCircleController>();
        Host.Frame();

        combo.SetCombo(.4f);
        Assert.Equal(.4f, image.fillAmount);
        combo.Hide();
        Play.Frames(20);
        // Twenty frames are enough for Hide to fade the alpha fully to 0, and for Show to bring it
        // back to 1.
        Assert.Equal(0, image.color.a);
        combo.Show();
        Play.Frames(20);
        Assert.Equal(1, image.color.a);
    }

    [Fact]
    public void LTSeqInitMakesTheNodeItsOwnCurrent()
    {
        var seq = new LTSeq { previous = new LTSeq(), totalDelay = 2 };
        // init must make the node its own current, clear previous and totalDelay, and store its
        // second argument, 7, as counter.
        seq.init(1, 7);

        Assert.Same(seq, seq.current);
        Assert.Null(seq.previous);
        Assert.Equal(0, seq.totalDelay);
        Assert.Equal(7u, seq.counter);
    }
}
