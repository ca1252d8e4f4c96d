/*
 * The three ad kinds that Analytics.LogAdDisplayed records under AdType.
 */
namespace Garnodor.Analytics {
    public enum AdType
    {
        Banner,
        Interstitial,
        RewardedVideo
    }
}
