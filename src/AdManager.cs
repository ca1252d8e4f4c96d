// The ad network is not part of this program: showing an ad here stands in for it, each ad
// finishing as soon as it starts.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    public static event Action interstitialStarted;
    public static event Action interstitialFinished;
    public static event Action rewardedVideoStarted;
    public static event Action<bool> OnRewardedVideoFinished;
    public static event Action<bool> bannerViewChanged;
    public static event Action bannerClicked;

    /// <summary>
    /// The least time between two interstitials, in seconds.
    /// </summary>
    public float interstitialInterval;
    float lastInterstitialTime = float.MinValue;

    private void Awake()
    {
        if (instance == null)
            DontDestroyOnLoad(this);
        else
        {
            Destroy(this);
            return;
        }

        instance = this;
    }

    public void ShowInterstitial()
    {
        if (Time.time - lastInterstitialTime < interstitialInterval)
            return;
        lastInterstitialTime = Time.time;
        AnalyticsController.instance.LogAdRequested("Interstitial");
        interstitialStarted?.Invoke();
        interstitialFinished?.Invoke();
    }

    public void ShowRewardedVideo(Action<bool> onFinished)
    {
        AnalyticsController.instance.LogAdRequested("RewardedVideo");
        rewardedVideoStarted?.Invoke();
        OnRewardedVideoFinished?.Invoke(true);
        onFinished(true);
    }

    public void ShowBanner(bool show)
    {
        bannerViewChanged?.Invoke(show);
    }

    /// <summary>
    /// What the ad network calls when the banner is tapped.
    /// </summary>
    public void BannerClicked()
    {
        bannerClicked?.Invoke();
    }
}
