/*
 * Wraps the Garnodor.Analytics API behind one persistent instance. The first AnalyticsController
 * to wake keeps its object across scene loads, builds the analytics with one A/B test and becomes
 * instance; later copies destroy this component. Its Log methods turn game, settings, ad and
 * Adjust events into named events with small parameter dictionaries, sending booleans as 1 or 0.
 * In Start it subscribes its ad handlers to AdManager's static events, so ad logging begins only
 * once this component has started.
 */
using Garnodor.Analytics;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;

public class AnalyticsController : MonoBehaviour
{

    public static AnalyticsController instance;

    private void Awake()
    {
        if (instance == null)
            DontDestroyOnLoad(this);
        else
        {
            // A duplicate returns here, before it touches instance or builds the analytics a
            // second time.
            Destroy(this);
            return;
        }

        instance = this;

        var abTests = new List<ABTest>();
        abTests.Add(new ABTest(1f, "CharacterSpeed", 2));
        // The A/B test list must be set on the builder before Build() is called.
        Analytics.Builder.SetAbTests(abTests).Build();

        
    }

    void Start()
    {
        AdManager.interstitialStarted += LogInterstitialStarted;
        AdManager.interstitialFinished += LogInterstitialFinished;

        AdManager.rewardedVideoStarted += LogRewardedAdStarted;
        // Rewarded-video completion arrives with a success flag. Banner changes arrive with a show
        // flag, which LogBannerDisplayed filters.
        AdManager.OnRewardedVideoFinished += LogRewardedAdFinished;

        AdManager.bannerViewChanged += LogBannerDisplayed;
        AdManager.bannerClicked += LogBannerClicked;
    }

    /// <summary>
    /// Level numbers are sent as strings; passing level 4 after a continue logs '4' with
    /// ContinueUsed=1.
    /// </summary>
    public void LogLevelPassed(int level, bool continueUsed)
    {
        Dictionary<string, System.Object> eventParameters = new Dictionary<string, System.Object>();
        eventParameters.Add("ContinueUsed", continueUsed ? 1 : 0);
        Analytics.LogLevelSucceeded(level.ToString(), eventParameters);
    }

    public void LogGameStarted(int level)
    {
        Analytics.LogLevelStarted(level.ToString());
    }

    public void LogGameContinued(int level, float progress)
    {
        Dictionary<string, System.Object> eventParameters = new Dictionary<string, System.Object>();
        eventParameters.Add("Progress", progress);
        Analytics.LogLevelResumed(level.ToString(), eventParameters);
    }

    public void LogGameFailed(int level, float progress)
    {
        Dictionary<string, System.Object> eventParameters = new Dictionary<string, System.Object>();
        eventParameters.Add("Progress", progress);
        Analytics.LogLevelFailed(level.ToString(),eventParameters);
    }

    public void LogSfxChanged(bool isOn)
    {
        Dictionary<string, System.Object> eventData = new Dictionary<string, object>();
        eventData.Add("IsOn", isOn ? 1 : 0);
        Analytics.LogEvent("SfxChanged", eventData);
    }

    public void LogVibrationToggled(bool isOn)
    {
        Dictionary<string, System.Object> eventData = new Dictionary<string, object>();
        eventData.Add("IsOn", isOn ? 1 : 0);
        Analytics.LogEvent("VibrationToggle", eventData);
    }

    public void LogSettingsClicked()
    {
        Analytics.LogEvent("SettingsClicked");
    }

    public void LogAttributionData(Dictionary<string, string> parameters)
    {
        // Expects all eight keys to be present, as AdjustHandler supplies them; a dictionary
        // missing any of them throws KeyNotFoundException.
        Analytics.LogAdjustAttribution(parameters["adid"], parameters["network"], parameters["adgroup"], parameters["campaign"], parameters["creative"], parameters["clickLabel"], parameters["trackerName"], parameters["trackerToken"]);
    }

    public void LogDeepLinkReceived(NameValueCollection deepLinkData)
    {
        Dictionary<string, System.Object> eventData = new Dictionary<string, object>();
        // Each query key becomes an event parameter. NameValueCollection joins a repeated key's
        // values with commas, so ?src=a&src=b gives src='a,b'.
        foreach (var key in deepLinkData.AllKeys)
        {
            eventData.Add(key, deepLinkData[key]);
        }

        Analytics.LogEvent("DeepLinkReceived", eventData);
    }

    public void LogAdRequested(string name)
    {
        Dictionary<string, System.Object> eventData = new Dictionary<string, object>();
        eventData.Add("AdType", name);
        Analytics.LogEvent("AdRequested", eventData);
    }

    /// <summary>
    /// Interstitials are always reported with placement EndGame, and rewarded videos with Continue.
    /// </summary>
    public void LogInterstitialStarted()
    {
        Analytics.LogAdDisplayed(AdType.Interstitial, "EndGame");
    }

    public void LogRewardedAdStarted()
    {
        Analytics.LogAdDisplayed(AdType.RewardedVideo, "Continue");
    }

    public void LogInterstitialFinished()
    {
        Dictionary<string, System.Object> eventData = new Dictionary<string, object>();
        eventData.Add("AdType", "Interstitial");

        Analytics.LogEvent("AdFinished", eventData);
    }

    /// <summary>
    /// Both finish handlers share the event name AdFinished and are told apart by AdType; only the
    /// rewarded one adds IsRewarded.
    /// </summary>
    public void LogRewardedAdFinished(bool success)
    {
        Dictionary<string, System.Object> eventData = new Dictionary<string, object>();
        eventData.Add("AdType", "Rewarded");
        eventData.Add("IsRewarded", success? 1:0);

        Analytics.LogEvent("AdFinished", eventData);
    }

    public void LogBannerDisplayed(bool show)
    {
        // Only show=true is logged; hiding the banner records nothing.
        if (show)
            Analytics.LogAdDisplayed(AdType.Banner, "Menu");
    }

    public void LogBannerClicked()
    {
        Analytics.LogEvent("BannerClicked");
    }
}
